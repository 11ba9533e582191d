/*
 * Shows an online reward's amounts as a row of up to five pooled item views, either in a bouncing
 * popup or in a sliding strip. OpenOnlineBounce and ShowOnlineScrollView choose five items when
 * there is a chip reward and four otherwise. InstantiateRewards creates the pool of five once, and
 * ArrangeItems reparents the first itemCount items under the given parent, centres them and fills
 * each through InitItem by position. Both views share the same pool, so the view opened last holds
 * the items. Receiving disables the button, asks ServerResultManager, and on success
 * OneByOneToReceive pulses each shown item before the popup closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class OnlineRewards : UIBasic
{
    /// <summary>
    /// 物品之间的距离
    /// </summary>
    private const int EACH_ITEM_DISTANCE = 85;
    /// <summary>
    /// 最多直接显示5个
    /// </summary>
    private const int MAX_ITEMS_COUNT = 5;

    public Animation onlineRewardsBoundAni;
    public NguiButton receiveOnlineRewardsButton;
    /// <summary>
    /// 物品parent ,用于一次领取中显示
    /// </summary>
    public Transform itemsParent;
    /// <summary>
    /// 物品父节点 用于滚动显示未领取时
    /// </summary>
    public Transform girdItemsParent;
    /// <summary>
    /// 滚动视图背景UISprite
    /// </summary>
    public Transform girdItemsBK;
    public Transform girdItemsBkArrow;

    public GameObject preOnlineItem;
    public GameObject objOnlineRewardEffect;

    /// <summary>
    /// The pool of five ItemOnlineReward views, reused on every open. An item's index also decides
    /// which reward field it shows.
    /// </summary>
    private List<ItemOnlineReward> onlineRewadItems;

    private void Awake()
    {
        // The handler is passed as a method name string, so it has to match OnClickReceiveRewards.
        InitNguiBtn(receiveOnlineRewardsButton, "OnClickReceiveRewards");
    }

    /// <summary>
    /// 生成奖励物品 
    /// </summary>
    /// <param name="parent">父物体</param>
    /// <param name="itemCount">要显示的数量</param>
    /// <param name="excelRewardData">奖励物品数据</param>
    public void InstantiateRewards(Transform parent, int itemCount, ONLINE_REWARD excelRewardData)
    {
        // The pool is created only on the first call. Items are instantiated without a parent, and
        // ArrangeItems parents and positions them.
        if (onlineRewadItems == null)
        {
            onlineRewadItems = new List<ItemOnlineReward>();
            for (int i = 0; i < MAX_ITEMS_COUNT; i++)
            {
                GameObject item = Instantiate(preOnlineItem) as GameObject;
                ItemOnlineReward itemOnlineReward = item.GetComponent<ItemOnlineReward>();
                onlineRewadItems.Add(itemOnlineReward);
            }
        }

        ArrangeItems(itemCount, excelRewardData, parent);
    }

    /// <summary>
    /// 整理并抽象奖励物品显示的位置
    /// </summary>
    /// <param name="itemCount">奖励物品的数量</param>
    /// <param name="excelRewardData">奖励物品的数据</param>
    /// <param name="parent">父物体</param>
    private void ArrangeItems(int itemCount, ONLINE_REWARD excelRewardData, Transform parent)
    {
        // An itemCount above the pool size of five only logs a warning and leaves the items as
        // they were.
        if (onlineRewadItems != null && onlineRewadItems.Count >= itemCount)
        {
            int firstItemPosx = 0; // 偶数列的时候根据公式计算
            //这里是有关偶数和奇数列的算法
            if (itemCount % 2 == 0)
            {
                // Even count, centred: for 4, (4/2-1)*85 + 85/2 = 85 + 42 = 127 (integer
                // division). The items land at x -127, -42, 43, 128.
                firstItemPosx = ((itemCount / 2 - 1) * EACH_ITEM_DISTANCE + EACH_ITEM_DISTANCE / 2);
            }
            else
            {
                // Odd count: for 5, (5-1)/2*85 = 170. The items land at x -170, -85, 0, 85, 170.
                firstItemPosx = (itemCount - 1) / 2 * EACH_ITEM_DISTANCE;
            }
            firstItemPosx = -firstItemPosx;
            for (int i = 0; i < onlineRewadItems.Count; i++)
            {
                if (i < itemCount)
                {
                    onlineRewadItems[i].gameObject.SetActive(true);
                    // Reparenting keeps world scale, so the local scale is reset to one
                    // afterwards.
                    onlineRewadItems[i].transform.parent = parent;
                    onlineRewadItems[i].transform.localScale = Vector3.one;
                    onlineRewadItems[i].transform.localPosition = new Vector3(firstItemPosx + EACH_ITEM_DISTANCE * i, 0, 0);

                    InitItem(i, excelRewardData, onlineRewadItems[i]);
                }
                else
                {
                    // Surplus pool items are hidden, not destroyed, so a later call can show them
                    // again.
                    onlineRewadItems[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            Debug.LogWarning("rewards wrong!");
        }
    }
    /// <summary>
    /// 初始化奖励物品的显示
    /// </summary>
    /// <param name="num">第几个</param>
    /// <param name="excelRewardData">奖励物品数据</param>
    /// <param name="item">奖励物品</param>
    private void InitItem(int num, ONLINE_REWARD excelRewardData, ItemOnlineReward item)
    {
        // The sprite is re-enabled every time because the chip case hides it, and a pooled item
        // may last have shown a chip.
        item.rewardSp.gameObject.SetActive(true);
        // Positions are fixed: 0 gold, 1 energy, 2 diamond, 3 friend, 4 chip. With four items the
        // chip position stays hidden.
        switch (num)
        {
            case 0:
                // The texture material is cleared because a reused item may still hold the chip
                // material set in case 4.
                item.rewardTex.material = null;
                item.rewardSp.spriteName = "Coin";
                item.rewardNum.text = excelRewardData.n_GOLD_REWARD.ToString();
                break;
            case 1:
                item.rewardTex.material = null;
                item.rewardSp.spriteName = "Texture_babyBottle";
                item.rewardNum.text = excelRewardData.n_ENERGY_REWARD.ToString();
                break;
            case 2:
                item.rewardTex.material = null;
                item.rewardSp.spriteName = "Texture_Diamond";
                item.rewardNum.text = excelRewardData.n_DIAMOND_REWARD.ToString();
                break;
            case 3:
                item.rewardTex.material = null;
                item.rewardSp.spriteName = "Texture_Friend";
                item.rewardNum.text = excelRewardData.n_FRIEND_REWARD.ToString();
                break;
            case 4:
                item.rewardSp.gameObject.SetActive(false);
                // Chip 201's material is shown on the texture at scale 120 and given the shader of
                // the asset manager's coinMaterial.
                item.rewardTex.material = MainManage.GetAssetManager().GetChipByID(201);//第一个碎片
                item.rewardNum.text = excelRewardData.n_CHIP01_REWARD.ToString();
                item.rewardTex.transform.localScale = new Vector3(120, 120, 1);
                item.rewardTex.material.shader = MainManage.GetAssetManager().coinMaterial.shader;
                break;
        }
        // equipItem is hidden for every position.
        item.equipItem.gameObject.SetActive(false);
    }
    /// <summary>
    /// 打开上线礼包窗口 带开启动画
    /// </summary>
    public void OpenOnlineBounce(ONLINE_REWARD excleData)
    {
        int itemCount = 0;
        // Only a positive chip amount adds the fifth, chip item. Zero or negative shows four.
        if (excleData.n_CHIP01_REWARD > 0)//图片奖励特殊处理
        {
            itemCount = 5;
        }
        else
        {
            itemCount = 4;
        }
        InstantiateRewards(itemsParent, itemCount, excleData);
        PlayOpenBounceAni(onlineRewardsBoundAni, gameObject, null);
    }
    /// <summary>
    /// 显示未领取时的滚动物品版
    /// </summary>
    /// <param name="excleData">excle数据</param>
    public void ShowOnlineScrollView(ONLINE_REWARD excleData)
    {
        int itemCount = 0;
        if (excleData.n_CHIP01_REWARD > 0)//图片奖励特殊处理
        {
            itemCount = 5;
            // The five-item layout uses a background 518 wide with the arrow at x 230. The
            // four-item layout uses 435 with the arrow at 145, one item spacing of 85 closer.
            girdItemsBK.localPosition = new Vector3(0, 0, 0);
            girdItemsBK.localScale = new Vector3(518, 108, 1);
            girdItemsBkArrow.localPosition = new Vector3(230, 0, 0);
        }
        else
        {
            girdItemsBK.localPosition = new Vector3(-35, 0, 0);
            girdItemsBK.localScale = new Vector3(435, 108, 1);
            girdItemsBkArrow.localPosition = new Vector3(145, 0, 0);
            itemCount = 4;
        }
        InstantiateRewards(girdItemsParent, itemCount, excleData);
        // Slides the strip to x 100 over 0.5 s. CloseOnlineScrollView slides it back to x -75.
        TweenPosition.Begin(girdItemsParent.gameObject, 0.5f, new Vector3(100, 2.5f, 0));
    }

    /// <summary>
    /// 关闭滚动物品版
    /// </summary>
    public void CloseOnlineScrollView()
    {
        TweenPosition.Begin(girdItemsParent.gameObject, 0.5f, new Vector3(-75, 2.5f, 0));
    }
    private void OnClickReceiveRewards()
    {
        // The collider stays off while the request is pending, so repeated taps are ignored. It is
        // re-enabled on failure, or after the close animation on success.
        receiveOnlineRewardsButton.collider.enabled = false;
        Singleton<ServerResultManager>.Instance.ReceiveOnlineReward((bool state, object data) =>
        {
            if (state)
            {
                StartCoroutine(OneByOneToReceive(() =>
                {
                    this.PlayCloseBounceAni(onlineRewardsBoundAni, gameObject, null);
                    // The button is re-enabled only in Close's callback, after the popup's close
                    // animation.
                    Close(onlineRewardsBoundAni, () => { receiveOnlineRewardsButton.collider.enabled = true; });
                }));
            }
            else
            {
                receiveOnlineRewardsButton.collider.enabled = true;
            }
        });
    }

    /// <summary>
    /// 奖励物品依次领取时的动画实现
    /// </summary>
    /// <param name="callback">回调函数</param>
    private IEnumerator OneByOneToReceive(System.Action callback)
    {
        MainManage.GetAudioManage().PlayReceiveActivityAwardsSound();
        yield return new WaitForSeconds(0.1f);
        // Walks the pool and stops at the first hidden item. ArrangeItems shows a leading run of
        // items, so exactly the shown ones pulse. The pool must already exist from
        // InstantiateRewards.
        for (int i = 0; i < MAX_ITEMS_COUNT; i++)
        {
            GameObject currentItem = onlineRewadItems[i].gameObject;
            Vector3 currentScale = currentItem.transform.localScale;
            if (!currentItem.activeSelf)
            {
                break;
            }
            // Each item grows to 1.5 times over 0.25 s with the effect moved onto it, then shrinks
            // back over 0.25 s. That is 0.5 s per item, so five items take 2.5 s plus the 0.1, 0.3
            // and 0.2 s waits.
            TweenScale.Begin(currentItem, 0.25f, currentScale * 1.5f);

            Vector3 effectPos = onlineRewadItems[i].transform.localPosition;
            effectPos.z = -1;
            objOnlineRewardEffect.transform.localPosition = effectPos;
            objOnlineRewardEffect.SetActive(true);
            MainManage.GetAudioManage().PlayGetCoinSound();

            yield return new WaitForSeconds(0.25f);
            TweenScale.Begin(currentItem, 0.25f, currentScale);
            yield return new WaitForSeconds(0.25f);
        }
        // Client reward data is updated only after every item has pulsed, before the effect is
        // hidden and the callback runs.
        UIManage.m_UIManageInstance.m_UIMainGame.UpdateOnlineRewardClinetData();
        yield return new WaitForSeconds(0.3f);
        objOnlineRewardEffect.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        if (callback != null)
        {
            callback();
        }
    }
}
