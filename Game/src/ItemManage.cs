/*
 * Keeps one FIFO pool of inactive GameObjects for each pickup kind, plus a separate pool of
 * coin-pool objects, so that spawning reuses instances instead of creating new ones each time.
 * InitializeItems must run as a coroutine before play to prefill most pools. After that,
 * ItemDequeue (by ItemType) or a per-type XxxDequeue takes an object from its queue, or
 * instantiates a fresh one when the queue is empty. It places the object on the z = 0 plane and
 * either launches it with a random upward impulse or hands it to ItemBase.Move. ItemEnqueue
 * deactivates an object and returns it to its type's queue. The launch range fields and m_v3Force
 * are shared by every dequeue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Prefabs are assigned in the Inspector. Every pooled item prefab must carry a Rigidbody, and
/// ItemDequeue also needs an ItemBase on it, because both GetComponent results are used without
/// checks.
/// </summary>
public class ItemManage : MonoBehaviour
{
	public GameObject m_preExp;
    public GameObject m_preCoin;
	public GameObject m_preRedGem;
	public GameObject m_preGreenGem;	
	public GameObject m_preBuleGem;			
    public GameObject m_preDoubleFire;
	public GameObject m_preDoubleBonus;	
	public GameObject m_preFast150;	
	public GameObject m_preMagnet;	 
    public GameObject m_preGoddess;
    public GameObject m_preProtect;
    public GameObject m_preHp;
    public GameObject m_preMaxLv;
	public GameObject m_preLucky;
	public GameObject m_preCoinPool;
    public GameObject m_preFragment;
    public GameObject m_preEquipEffect;
    /// <summary>
    /// Coin-pool objects created at startup sit under this parent until CoinPoolDequeue moves each
    /// one under the caller's transform.
    /// </summary>
    public Transform m_traCoinPoolParent;
    /// <summary>
    /// Indexed by (int)ItemType in CoinPoolDequeue, so it needs an entry at the numeric index of
    /// every type passed there.
    /// </summary>
    public Material[] m_matCoinPool;
																
	/// <summary>
	/// Set in Awake. It is the parent of every pooled item made by InitializeItem or ItemDequeue,
	/// and GetParent returns it.
	/// </summary>
	private Transform m_traCache; 
	/// <summary>
	/// Range for the horizontal part of the launch direction of non-static items; with these
	/// defaults the x of m_v3Force falls between -0.35 and 0.36.
	/// </summary>
	private float m_fDirectionMin = -0.35f;
	private float m_fDirectionMax = 0.36f;
	/// <summary>
	/// Impulse magnitude range that multiplies m_v3Force. SetForce overwrites this and the
	/// direction range for every later launch.
	/// </summary>
	private float m_fForceMin = 450.0f;
	private float m_fForceMax = 550.0f;

	/// <summary>
	/// Reused launch vector: only x is rewritten per launch, while y stays 1 and z stays 0.
	/// Example: x = 0.2 with magnitude 500 gives a force of (100, 500, 0).
	/// </summary>
	private Vector3 m_v3Force = new Vector3(0.0f, 1.0f, 0.0f);

    /// <summary>
    /// One queue per item kind, holding inactive instances ready for reuse. The Fragment and
    /// EquipEffect queues are not prefilled by InitializeItems, so their first requests
    /// instantiate.
    /// </summary>
    private Queue<GameObject> m_itemExp = new Queue<GameObject>();
	private Queue<GameObject> m_itemCoin = new Queue<GameObject>();
	private Queue<GameObject> m_itemRedGem = new Queue<GameObject>();
	private Queue<GameObject> m_itemGreenGem = new Queue<GameObject>();
	private Queue<GameObject> m_itemBuleGem = new Queue<GameObject>();
	private Queue<GameObject> m_itemDoubleBonus = new Queue<GameObject>();
	private Queue<GameObject> m_itemDoubleFire = new Queue<GameObject>();
	private Queue<GameObject> m_itemFast150 = new Queue<GameObject>();
	private Queue<GameObject> m_itemMagnet = new Queue<GameObject>();
    private Queue<GameObject> m_itemGoddess = new Queue<GameObject>();
    private Queue<GameObject> m_itemProtect = new Queue<GameObject>();
    private Queue<GameObject> m_itemHp = new Queue<GameObject>();
    private Queue<GameObject> m_itemMaxLv = new Queue<GameObject>();
    private Queue<GameObject> m_itemLucky = new Queue<GameObject>();
    /// <summary>
    /// Filled in batches of 20 at startup and served by CoinPoolDequeue.
    /// </summary>
    private Queue<GameObject> m_itemCoinPool = new Queue<GameObject>();
    private Queue<GameObject> m_itemFragment = new Queue<GameObject>();
    private Queue<GameObject> m_itemEquipEffect = new Queue<GameObject>();

	void Awake()
	{
		m_traCache = this.transform;
	}

    public Transform GetParent()
    {
        return m_traCache;
    }

	/// <summary>
	/// Fills the pools one prefab batch at a time. Each yield waits for InitializeItem, which
	/// itself yields one frame after its batch, so creation is spread across frames. Counts use
	/// integer division of GameDefine.InitializeObjNum: if it were 10, RedGem would get 5, GreenGem
	/// 3 and BlueGem 2.
	/// </summary>
	public IEnumerator InitializeItems()
	{
        yield return StartCoroutine(InitializeItem(m_itemExp, m_preExp, GameDefine.InitializeObjNum)); 
		yield return StartCoroutine(InitializeItem(m_itemCoin, m_preCoin, GameDefine.InitializeObjNum));
        yield return StartCoroutine(InitializeItem(m_itemRedGem, m_preRedGem, GameDefine.InitializeObjNum / 2));
        yield return StartCoroutine(InitializeItem(m_itemGreenGem, m_preGreenGem, GameDefine.InitializeObjNum / 3));
        yield return StartCoroutine(InitializeItem(m_itemBuleGem, m_preBuleGem, GameDefine.InitializeObjNum / 5));        
        yield return StartCoroutine(InitializeItem(m_itemDoubleBonus, m_preDoubleBonus, GameDefine.InitializeObjNum / 5));
        yield return StartCoroutine(InitializeItem(m_itemGoddess, m_preGoddess, GameDefine.InitializeObjNum / 5));
		yield return StartCoroutine(InitializeItem(m_itemFast150, m_preFast150, GameDefine.InitializeObjNum / 5));
        yield return StartCoroutine(InitializeItem(m_itemMaxLv, m_preMaxLv, GameDefine.InitializeObjNum / 5));
        yield return StartCoroutine(InitializeItem(m_itemLucky, m_preLucky, GameDefine.InitializeObjNum / 5));
        yield return StartCoroutine(InitializeItem(m_itemDoubleFire, m_preDoubleFire, GameDefine.InitializeObjNum / 3));
        yield return StartCoroutine(InitializeItem(m_itemMagnet, m_preMagnet, GameDefine.InitializeObjNum / 3));
        yield return StartCoroutine(InitializeItem(m_itemProtect, m_preProtect, GameDefine.InitializeObjNum / 5));
        yield return StartCoroutine(InitializeItem(m_itemHp, m_preHp, GameDefine.InitializeObjNum / 5));
        // The coin pool gets InitializeObjNum batches of 20, each followed by a one-frame yield;
        // with 10 that means 200 objects over 10 frames.
        for(int ii = 0; ii < GameDefine.InitializeObjNum; ++ii)
        {
            yield return StartCoroutine(InitializeCoinPool());
        }
    }

    /// <summary>
    /// Creates nCount inactive copies of preItem under m_traCache with gravity off, then yields
    /// once. A count of 0 only yields.
    /// </summary>
    IEnumerator InitializeItem(Queue<GameObject> queueItem, GameObject preItem, int nCount)
    {
        for (int ii = 0; ii < nCount; ++ii)
        {
            GameObject item = Instantiate(preItem) as GameObject;
            item.transform.parent = m_traCache;
            item.SetActive(false);
            Rigidbody rig = item.GetComponent<Rigidbody>();
            // Gravity stays off while an item is pooled; ItemDequeue sets it again for each use.
            rig.useGravity = false;
            queueItem.Enqueue(item);
        }
        yield return null;
    }
    /// <summary>
    /// Coin-pool objects get no Rigidbody changes and stay under m_traCoinPoolParent until
    /// CoinPoolDequeue reparents them.
    /// </summary>
    IEnumerator InitializeCoinPool()
    {
        for (int ii = 0; ii < 20; ++ii)
        {
            GameObject coinPool = Instantiate(m_preCoinPool) as GameObject;
            coinPool.transform.parent = m_traCoinPoolParent;
            coinPool.SetActive(false);
            m_itemCoinPool.Enqueue(coinPool);
        }
        yield return null;
    }

    /// <summary>
    /// Replaces the direction and magnitude ranges that ItemDequeue reads for non-static items;
    /// m_v3Force itself is untouched.
    /// </summary>
    private void SetForce(float fDirectionMin, float fDirectionMax, float fForceMin, float fForceMax)
    {
        m_fDirectionMin = fDirectionMin;
        m_fDirectionMax = fDirectionMax;
        m_fForceMin = fForceMin;
        m_fForceMax = fForceMax;
    }
    /// <summary>
    /// Spawn path shared by every per-type dequeue. A queued object is reactivated; an empty queue
    /// falls back to a new instance under m_traCache. That new instance joins the pool only once it
    /// is returned through an enqueue. position is a struct copy, so zeroing its z does not change
    /// the caller's vector.
    /// </summary>
    private GameObject ItemDequeue(Vector3 position, Queue<GameObject> queueItem, GameObject preItem, bool bStatic, int nInitPointNum)
    {
        GameObject itemObject;
        if (queueItem.Count > 0)
        {
            itemObject = queueItem.Dequeue();
            itemObject.SetActive(true);
        }
        else
        {
            itemObject = Instantiate(preItem) as GameObject;
            itemObject.transform.parent = m_traCache;
        }

        position.z = 0.0f;
        itemObject.transform.position = position;

        // Init is called on every spawn, reused or new, before the motion below is chosen.
        ItemBase itemBase = itemObject.GetComponent<ItemBase>();
        itemBase.Init();

        Rigidbody itemRigidBody = itemObject.GetComponent<Rigidbody>();

        // Static items stay gravity-free and are driven by ItemBase.Move with nInitPointNum. Other
        // items fall under gravity after one random upward impulse.
        if (bStatic)
        {
            itemRigidBody.useGravity = false;
            itemBase.Move(nInitPointNum);
        }
        else
        {
            itemRigidBody.useGravity = true;
            float fDir = Random.Range(m_fDirectionMin, m_fDirectionMax);
            m_v3Force.x = fDir;
            // Direction and magnitude are drawn independently for each launch. Both float
            // Random.Range calls can return either endpoint.
            itemRigidBody.AddForce(m_v3Force * (Random.Range(m_fForceMin, m_fForceMax)));
        }
        return itemObject;

    }
    /// <summary>
    /// Takes or creates a coin-pool object, parents it under traParent and places it at position in
    /// traParent's local space, with z forced to 0. Exp is scaled to 0.9, Coin to 1 and the three
    /// gems to 1.4; any other type keeps whatever scale the object last had. The material comes
    /// from m_matCoinPool at the type's numeric index, and the type is stored on the ItemCoinPool
    /// component.
    /// </summary>
    public Transform CoinPoolDequeue(Vector3 position, ItemType itemType, Transform traParent)
    {
        GameObject coinPool;
        if (m_itemCoinPool.Count > 0)
        {
            coinPool = m_itemCoinPool.Dequeue();
            coinPool.SetActive(true);
        }
        else
        {
            // A fresh instance skips m_traCoinPoolParent, because the parenting below sets
            // traParent directly.
            coinPool = Instantiate(m_preCoinPool) as GameObject;
        }

        Transform traCache = coinPool.transform;
        traCache.parent = traParent;
        position.z = 0.0f;
        traCache.localPosition = position;
        ItemCoinPool itemCoinPool = coinPool.GetComponent<ItemCoinPool>();

        switch(itemType)
        {
            case ItemType.Exp:
                {
                    traCache.localScale = 0.9f * Vector3.one;
                }
                break;
            case ItemType.Coin:
                {
                    traCache.localScale = Vector3.one;
                }
                break;
            case ItemType.RedGem:
            case ItemType.GreenGem:
            case ItemType.BlueGem:
                {
                    traCache.localScale = 1.4f * Vector3.one;
                }
                break;
        }

        int nIndex = (int)itemType;
        itemCoinPool.m_mrCache.material = m_matCoinPool[nIndex];
        itemCoinPool.m_itemType = itemType;
        return traCache;
    }
    /// <summary>
    /// Only queues the object. It does not deactivate or reparent it, so the object keeps its state
    /// and parent until the next CoinPoolDequeue.
    /// </summary>
    public void CoinPoolEnqueue(GameObject coinPool)
    {
        m_itemCoinPool.Enqueue(coinPool);
    }
    /// <summary>
    /// Each per-type dequeue passes its own queue and prefab to the private ItemDequeue. Each
    /// matching enqueue only queues the object and does not deactivate it, unlike ItemEnqueue.
    /// </summary>
    public GameObject ExpDequeue(Vector3 position, bool bStatic, int nInitPointNum)
    {
        return ItemDequeue(position, m_itemExp, m_preExp, bStatic, nInitPointNum);

    }
    public void ExpEnqueue(GameObject exp)
    {
        m_itemExp.Enqueue(exp);
    }

    public GameObject CoinDequeue(Vector3 position, bool bStatic, int nInitPointNum)
    {
        return ItemDequeue(position, m_itemCoin, m_preCoin, bStatic, nInitPointNum);
    }

    public void CoinEnqueue(GameObject coin)
    {
        m_itemCoin.Enqueue(coin);
    }
    public GameObject RedGemDequeue(Vector3 position, bool bStatic, int nInitPointNum)
    {
        return ItemDequeue(position, m_itemRedGem, m_preRedGem, bStatic, nInitPointNum);
    }
    public void RedGemEnqueue(GameObject redGem)
    {
        m_itemRedGem.Enqueue(redGem);
    }
    public GameObject GreenGemDequeue(Vector3 position, bool bStatic, int nInitPointNum)
    {
        return ItemDequeue(position, m_itemGreenGem, m_preGreenGem, bStatic, nInitPointNum);
    }
    public void GreenGemEnqueue(GameObject greenGem)
    {
        m_itemGreenGem.Enqueue(greenGem);
    }
    public GameObject BuleGemDequeue(Vector3 position, bool bStatic, int nInitPointNum)
    {
        return ItemDequeue(position, m_itemBuleGem, m_preBuleGem, bStatic, nInitPointNum);
    }
    public void BuleGemEnqueue(GameObject buleGem)
    {
        m_itemBuleGem.Enqueue(buleGem);
    }
    public GameObject DoubleBonusDequeue(Vector3 position, bool bStatic, int nInitPointNum)
    {
        return ItemDequeue(position, m_itemDoubleBonus, m_preDoubleBonus, bStatic, nInitPointNum);
    }
    public void DoubleBonusEnqueue(GameObject doubleBonus)
    {
        m_itemDoubleBonus.Enqueue(doubleBonus);
    }
    public GameObject DoubleFireDequeue(Vector3 position, bool bStatic, int nInitPointNum)
    {
        return ItemDequeue(position, m_itemDoubleFire, m_preDoubleFire, bStatic, nInitPointNum);
    }
    public void DoubleFireEnqueue(GameObject doubleFire)
    {
        m_itemDoubleFire.Enqueue(doubleFire);
    }
    public GameObject Fast150Dequeue(Vector3 position, bool bStatic, int nInitPointNum)
    {
        return ItemDequeue(position, m_itemFast150, m_preFast150, bStatic, nInitPointNum);
    }
    public void Fast150Enqueue(GameObject fast150)
    {
        m_itemFast150.Enqueue(fast150);
    }
    public GameObject MagnetDequeue(Vector3 position, bool bStatic, int nInitPointNum)
    {
        return ItemDequeue(position, m_itemMagnet, m_preMagnet, bStatic, nInitPointNum);
    }
    public void MagnetEnqueue(GameObject magnet)
    {
        m_itemMagnet.Enqueue(magnet);
    }
    public GameObject ProtectDequeue(Vector3 position, bool bStatic, int nInitPointNum)
    {
        return ItemDequeue(position, m_itemProtect, m_preProtect, bStatic, nInitPointNum);
    }
    public void ProtectEnqueue(GameObject protect)
    {
        m_itemProtect.Enqueue(protect);
    }
    public GameObject GoddessDequeue(Vector3 position, bool bStatic, int nInitPointNum)
    {
        return ItemDequeue(position, m_itemGoddess, m_preGoddess, bStatic, nInitPointNum);
    }
    public void GoddessEnqueue(GameObject goddess)
    {
        m_itemGoddess.Enqueue(goddess);
    }
    public GameObject HpDequeue(Vector3 position, bool bStatic, int nInitPointNum)
    {
        return ItemDequeue(position, m_itemHp, m_preHp, bStatic, nInitPointNum);
    }
    public void HpEnqueue(GameObject hp)
    {
        m_itemHp.Enqueue(hp);
    }
    public GameObject MaxLvDequeue(Vector3 position, bool bStatic, int nInitPointNum)
    {
        return ItemDequeue(position, m_itemMaxLv, m_preMaxLv, bStatic, nInitPointNum);
    }
    public void MaxLvEnqueue(GameObject maxLv)
    {
        m_itemMaxLv.Enqueue(maxLv);
    }
    public GameObject LuckyDequeue(Vector3 position, bool bStatic, int nInitPointNum)
    {
        return ItemDequeue(position, m_itemLucky, m_preLucky, bStatic, nInitPointNum);
    }
    public void LuckyEnqueue(GameObject lucky)
    {
        m_itemLucky.Enqueue(lucky);
    }
    public GameObject FragmentDequeue(Vector3 position, bool bStatic, int nInitPointNum)
    {
        return ItemDequeue(position, m_itemFragment, m_preFragment, bStatic, nInitPointNum);
    }
    public void FragmentEnqueue(GameObject fragment)
    {
        m_itemFragment.Enqueue(fragment);
    }
    /// <summary>
    /// EquipEffect is reachable only through these two methods, because the ItemType dispatchers
    /// below have no case for it.
    /// </summary>
    public GameObject EquipEffectDequeue(Vector3 position, bool bStatic, int nInitPointNum)
    {
        return ItemDequeue(position, m_itemEquipEffect, m_preEquipEffect, bStatic, nInitPointNum);
    }
    public void EquipEffectEnqueue(GameObject equipEffect)
    {
        m_itemEquipEffect.Enqueue(equipEffect);
    }

    /// <summary>
    /// Routes a request to the matching per-type dequeue. nInitPointNum defaults to 0 and is used
    /// only when bStatic is true. A type with no case here returns null, so callers must handle
    /// null.
    /// </summary>
    public GameObject ItemDequeue(ItemType itemType, Vector3 position, bool bStatic, int nInitPointNum = 0)
    {
        GameObject itemObject = null;
        switch (itemType)
        {
            case ItemType.Exp:
                {
                    itemObject = ExpDequeue(position, bStatic, nInitPointNum);
                }
                break;
            case ItemType.Coin:
                {
                    itemObject = CoinDequeue(position, bStatic, nInitPointNum);
                }
                break;
            case ItemType.RedGem:
                {
                    itemObject = RedGemDequeue(position, bStatic, nInitPointNum);
                }
                break;
            case ItemType.GreenGem:
                {
                    itemObject = GreenGemDequeue(position, bStatic, nInitPointNum);
                }
                break;
            case ItemType.BlueGem:
                {
                    itemObject = BuleGemDequeue(position, bStatic, nInitPointNum);
                }
                break;
            case ItemType.DoubleFire:
                {
                    itemObject = DoubleFireDequeue(position, bStatic, nInitPointNum);
                }
                break;
            case ItemType.DoubleBonus:
                {
                    itemObject = DoubleBonusDequeue(position, bStatic, nInitPointNum);
                }
                break;
            case ItemType.Fast150:
                {
                    itemObject = Fast150Dequeue(position, bStatic, nInitPointNum);
                }
                break;
            case ItemType.Magnet:
                {
                    itemObject = MagnetDequeue(position, bStatic, nInitPointNum);
                }
                break;
            case ItemType.Goddess:
                {
                    itemObject = GoddessDequeue(position, bStatic, nInitPointNum);
                }
                break;
            case ItemType.Protect:
                {
                    itemObject = ProtectDequeue(position, bStatic, nInitPointNum);
                }
                break;
            case ItemType.Hp:
                {
                    itemObject = HpDequeue(position, bStatic, nInitPointNum);
                }
                break;
            case ItemType.MaxLv:
                {
                    itemObject = MaxLvDequeue(position, bStatic, nInitPointNum);
                }
                break;
            case ItemType.Lucky:
                {
                    itemObject = LuckyDequeue(position, bStatic, nInitPointNum);
                }
                break;
            case ItemType.Fragment:
                {
                    itemObject = FragmentDequeue(position, bStatic, nInitPointNum);
                }
                break;
        }

        return itemObject;
    }

    /// <summary>
    /// Deactivates first so the queues hold only inactive objects, then routes the object to its
    /// type's queue. A type with no case is deactivated but not queued, so it is never reused. A
    /// null objItem throws at SetActive.
    /// </summary>
    public void ItemEnqueue(ItemType itemType, GameObject objItem)
    {
        objItem.SetActive(false);
        switch (itemType)
        {
            case ItemType.Exp:
                {
                    ExpEnqueue(objItem);
                }
                break;
            case ItemType.Coin:
                {
                    CoinEnqueue(objItem);
                }
                break;
            case ItemType.RedGem:
                {
                    RedGemEnqueue(objItem);
                }
                break;
            case ItemType.GreenGem:
                {
                    GreenGemEnqueue(objItem);
                }
                break;
            case ItemType.BlueGem:
                {
                    BuleGemEnqueue(objItem);
                }
                break;
            case ItemType.DoubleFire:
                {
                    DoubleFireEnqueue(objItem);
                }
                break;
            case ItemType.DoubleBonus:
                {
                    DoubleBonusEnqueue(objItem);
                }
                break;
            case ItemType.Fast150:
                {
                    Fast150Enqueue(objItem);
                }
                break;
            case ItemType.Magnet:
                {
                    MagnetEnqueue(objItem);
                }
                break;
            case ItemType.Goddess:
                {
                    GoddessEnqueue(objItem);
                }
                break;
            case ItemType.Protect:
                {
                    ProtectEnqueue(objItem);
                }
                break;
            case ItemType.Hp:
                {
                    HpEnqueue(objItem);
                }
                break;
            case ItemType.MaxLv:
                {
                    MaxLvEnqueue(objItem);
                }
                break;
            case ItemType.Lucky:
                {
                    LuckyEnqueue(objItem);
                }
                break;
            case ItemType.Fragment:
                {
                    FragmentEnqueue(objItem);
                }
                break;
        }
    }
}
