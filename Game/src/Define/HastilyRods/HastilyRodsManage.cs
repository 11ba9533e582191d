/*
 * Builds a scrolling run of blocks and pickups for one configured scene, then ends that run once
 * the player crosses a finishing line. Start reads the configured row and picks the stack layouts.
 * It makes one empty parent per chosen stack and then starts InitHastilyRodsPool. That coroutine
 * spawns items group by group while the whole object slides down in Update, raising the speed each
 * time a finished group reaches the top threshold. After the last item it places the red line,
 * whose trigger starts the fireworks, bonus monster and final Reset. HastilyRodsMonsterManage
 * pools the two block kinds in queues that the spawner also reads to decide when to keep spawning.
 */
using Define;
using Define.HastilyRods;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class HastilyRodsManage : MonoBehaviour
    {
        
        /// <summary>
        /// Every available layout; the config stores 1-based indices into this array, so value 3
        /// picks element 2.
        /// </summary>
        public HastilyRodsPoolStack[] mallHastilyRodsPoolStack;
        
        /// <summary>
        /// The chosen layouts in spawn order; element i fills mArrGroupParent[i].
        /// </summary>
        private HastilyRodsPoolStack[] mHastilyRodsPoolStack;

        private Transform[] mArrGroupParent;

        public GameObject mPreBricsMonster;

        public GameObject mPreBricsButShootMonster;

        /// <summary>
        /// Current downward speed in units per second, raised step by step by IESmoothAddMoveSpeed.
        /// </summary>
        private float mSpeed; 
        
        private float mMaxSpeed;
        
        private Transform mTraParent;
        private Vector3 mV3TopPos;

        private HastilyRodsMonsterManage mHastilyRodsMonsterManage;

        public float maddSpeed;

        /// <summary>
        /// Used as the config row ID passed to GetHastilityRodsData.
        /// </summary>
        public int mSceneLeave; 

        public HastilityRodsLine mObjRedLineEffect;

        public GameObject mObjFireWorksEffect;

        void Start()
        {
            int num=0;
            List<int> listNum = null;
            // num is clamped next because the config choice count can exceed the number of usable
            // event types found.
            GetHastilityRodsData(mSceneLeave,out num,out listNum,out mSpeed,out mMaxSpeed);
            num = Mathf.Min(num, listNum.Count);
            mArrGroupParent = new Transform[num];
            mHastilyRodsPoolStack = new HastilyRodsPoolStack[num];
            GameObject tempobj = null;
            for (int i = 0; i < num; i++)
            {
                tempobj = new GameObject("mArrGroupParent" + i);
                mArrGroupParent[i] = tempobj.transform;
                mArrGroupParent[i].parent = transform;
                // listNum holds 1-based layout indices, hence the minus one.
                mHastilyRodsPoolStack[i] = mallHastilyRodsPoolStack[listNum[i] - 1];
                // Each parent sits 13 units above the previous one, so for i = 2 it is the
                // layout's own local position plus (0, 26, 0).
                mArrGroupParent[i].localPosition = mHastilyRodsPoolStack[i].transform.localPosition + new Vector3(0, 13 * i, 0);
            } 
            // The shuffle changes which layout fills which parent; the parents keep the positions
            // set in the loop above.
            RndArrHastilyRodsPoolStack();
            mTraParent = transform;
            mHastilyRodsMonsterManage=new HastilyRodsMonsterManage();
            // Its y is the threshold a group's last item must fall below to count as on screen.
            mV3TopPos = MainManage.GetGamePlayUI().ComputePoint(1f, 1f);
            // Places the root in world space before the spawner starts; every group parent moves
            // with it.
            transform.position = new Vector3(0f, 10f, 0f);
            this.StartCoroutine(InitHastilyRodsPool());
        }

        public void GetHastilityRodsData( int constDataID,out  int combinationsNum, out List<int> listNum,out float startSpeed, out float maxSpeed)
        {
            // Outputs are zeroed first, so a missing config row yields zero groups and an empty
            // list.
            combinationsNum = 0;
            startSpeed = 0;
            maxSpeed = 0;
            listNum = new List<int>();
            HASTILY_RODS itemshastilely = ConstDataHelp.Get<HASTILY_RODS>((int)ConstTableID.HASTILY_RODS, constDataID);
            if (itemshastilely == null)
                return;
            // Reads the ten event slots, numbered 1 to 10, and keeps only positive values as
            // layout indices.
            for (int i = 0; i < 10; i++)
            {
                int tempk = ConstDataHelp.GetCurrentRodsEvnetType(itemshastilely, i + 1);
                if (tempk > 0)
                    listNum.Add(tempk);
            }
            combinationsNum = itemshastilely.n_CHOICE_NUMBER;
            startSpeed = itemshastilely.f_SPEED_START;
            maxSpeed = itemshastilely.f_SPEED_MAX;
            // With more valid types than the choice count, a random subset is kept: for 5 types
            // and a count of 3, the list is shuffled and RemoveRange(3, 2) drops the last two.
            if (listNum.Count > combinationsNum)
            {
                listNum = LocalPlayerprefsData.GetRndList(listNum);
                listNum.RemoveRange(combinationsNum, listNum.Count - combinationsNum);
            }
        }

        private void RndArrHastilyRodsPoolStack()
        {
            // Builds a random permutation of the indices 0 to n-1 and reorders the stacks by it.
            HastilyRodsPoolStack[] tempArrHastilyRodsPoolStack = new HastilyRodsPoolStack[mHastilyRodsPoolStack.Length];
            List<int> listtemp=new List<int>();
            for (int i = 0; i < mHastilyRodsPoolStack.Length; i++)
            {
                listtemp.Add(i);
            }
            List<int> listtemp2= GetRndList(listtemp);
            int tempindex = 0;
            foreach (int index in listtemp2)
            {
                tempArrHastilyRodsPoolStack[tempindex] = mHastilyRodsPoolStack[index];
                tempindex += 1;
            }
            mHastilyRodsPoolStack = tempArrHastilyRodsPoolStack;
        }

        /// <summary>
        /// Draws a random remaining element each pass and removes it, giving every ordering an
        /// equal chance; the input list is left empty.
        /// </summary>
        private List<int> GetRndList(List<int> listorigine)
        {
            List<int> listCont = new List<int>();
            while (listorigine.Count>0)
            {
                int rndindex = UnityEngine.Random.Range(0, listorigine.Count);
                listCont.Add(listorigine[rndindex]);
                listorigine.RemoveAt(rndindex);
            }
            return listCont;
        }
        void Update()
        {
            // Moves the whole run, including every spawned child, downward in its local space at
            // mSpeed units per second.
            transform.Translate(Vector3.down*Time.deltaTime*mSpeed);
        }

        private ItemType GetItemType(HastilyodsItemType hastilyodsItemType)
        {
            // Any type without a case, Brics included, falls back to BlueGem; only pickup types
            // reach this method.
            ItemType itemtype=ItemType.BlueGem;
            switch (hastilyodsItemType)
            {
                case HastilyodsItemType.BlueGem:
                    itemtype=ItemType.BlueGem;
                    break;
                case HastilyodsItemType.Coin:
                    itemtype= ItemType.Coin;
                    break;
                case HastilyodsItemType.Exp:
                    itemtype=ItemType.Exp;
                    break;
                case HastilyodsItemType.GreenGem:
                    itemtype=ItemType.GreenGem;
                    break;
                case HastilyodsItemType.RedGem:
                    itemtype=ItemType.RedGem;
                    break;
                default:
                    break;
            }
            return itemtype;
        }


        private IEnumerator InitHastilyRodsPool()
        {
            // Keeps one group ahead of the screen, or two when there are more than two groups.
            int nNeedPrepareGrop = 1;
            if (mHastilyRodsPoolStack.Length > 2)
                nNeedPrepareGrop = 2;
            int nCurPoolInitCount = 0;
            int nMaxPoolCount = 0;
            // Item counts per group; their total is the loop's end condition.
            int[] nEachPoolCount = new int[mHastilyRodsPoolStack.Length];
            for (int i = 0; i < mHastilyRodsPoolStack.Length; i++)
            {
                nEachPoolCount[i] = mHastilyRodsPoolStack[i].mListObjPos.Count;
                nMaxPoolCount += nEachPoolCount[i] ;
            }
            int nCurGroup = 0;
            int nGropInitCount = 0;
            mTraParent = mArrGroupParent[nCurGroup];
            Transform traCurInitItem = null;
            Transform traLastInitItem=null;
            Vector3 v3CurInitItemPos=Vector3.zero;
            Transform[] traThisGroupLastItem=new Transform[mHastilyRodsPoolStack.Length];
            int nCurGroupIntoScreen = 0;
            Vector3 addpos = Vector3.zero;
            int  nOnceInitCount=0;
            while (nCurPoolInitCount < nMaxPoolCount)
            {
                traLastInitItem = traCurInitItem;
                // Only a group the spawner has moved past is checked, so its last item has already
                // been stored.
                if (traThisGroupLastItem != null && nCurGroup > nCurGroupIntoScreen)
                {
                    if (nCurGroupIntoScreen < mHastilyRodsPoolStack.Length)
                    {
                        // Once a group's last item drops below the top threshold, that group
                        // counts as on screen and the speed goes up.
                        if (traThisGroupLastItem[nCurGroupIntoScreen].position.y < mV3TopPos.y)
                        {
                            nCurGroupIntoScreen += 1;
                            AddMoveSpeed();
                        }
                    }
                }
                // Past the pre-spawned groups, spawning continues as earlier groups come into view,
                // or while more than 11 blocks wait in the recycle queues; otherwise the loop waits a frame.
                if ((nOnceInitCount < 11 && nCurGroup < nCurGroupIntoScreen + nNeedPrepareGrop) || (mHastilyRodsMonsterManage.mQueueHastilyodsBricsMonster.Count + mHastilyRodsMonsterManage.mQueueHastilyodsBricshootMonster.Count > 11))
                {
                    // Dispatches on the item type: the two block kinds come from the local pools,
                    // anything else from the coin pool.
                    if (mHastilyRodsPoolStack[nCurGroup].mListItemType[nGropInitCount] == HastilyodsItemType.Brics)
                    {
                        traCurInitItem = mHastilyRodsMonsterManage.InitlizeHastilyodsMonster(mPreBricsMonster, HastilyodsItemType.Brics, mHastilyRodsPoolStack[nCurGroup].mListObjPos[nGropInitCount], mTraParent);
                    }
                    else if (mHastilyRodsPoolStack[nCurGroup].mListItemType[nGropInitCount] == HastilyodsItemType.BricsButShoot)
                    {
                        traCurInitItem = mHastilyRodsMonsterManage.InitlizeHastilyodsMonster(mPreBricsButShootMonster, HastilyodsItemType.BricsButShoot, mHastilyRodsPoolStack[nCurGroup].mListObjPos[nGropInitCount], mTraParent, mHastilyRodsPoolStack[nCurGroup].mListHastilyodsItemDir[nGropInitCount]);
                    }
                else
                    {
                        // The position passed here already includes the parent's local position,
                        // as with InitlizeHastilyodsMonster.
                        traCurInitItem = MainManage.GetItemManage().CoinPoolDequeue(mHastilyRodsPoolStack[nCurGroup].mListObjPos[nGropInitCount] + mTraParent.localPosition, GetItemType(mHastilyRodsPoolStack[nCurGroup].mListItemType[nGropInitCount]), mTraParent);
                    }
                    // When an item's x is smaller than the previous one, a new row is assumed.
                    // Every later item is lifted by another 0.2, so after three such wraps the
                    // offset is (0, 0.6, 0).
                    if (traLastInitItem != null && traCurInitItem != null)
                    {
                        if (traLastInitItem.localPosition.x > traCurInitItem.localPosition.x)
                        {
                            addpos += new Vector3(0, 0.2f, 0);
                        }
                    }
                    v3CurInitItemPos = traCurInitItem.position;
                    // Every spawned item is set to z 0.1, whatever its source.
                    v3CurInitItemPos.z = 0.1f; 
                    traCurInitItem.position = v3CurInitItemPos+addpos;
                    nCurPoolInitCount += 1;
                    nGropInitCount += 1;
                    // True once the running total reaches all items of groups 0..nCurGroup. The
                    // last item of the group is recorded for the on-screen check, and the next
                    // parent becomes current unless this was the final group.
                    if (IsOverGroupCount(nCurPoolInitCount, nEachPoolCount, nCurGroup) && (nCurGroup < mHastilyRodsPoolStack.Length))
                    {
                        nGropInitCount = 0;
                        traThisGroupLastItem[nCurGroup] = traCurInitItem;
                        if (nCurGroup < mArrGroupParent.Length - 1)
                        {
                            nCurGroup += 1;
                            mTraParent = mArrGroupParent[nCurGroup];
                        }
                    }
                    nOnceInitCount += 1;
                }
                else
                {
                    // Resets the per-frame spawn budget before waiting roughly one frame.
                    nOnceInitCount = 0;
                    yield return new WaitForSeconds(Time.deltaTime);
                }
            }
            Vector3 v3EffectRedLinePos = Vector3.zero;
            // The finishing line goes 2 units above the last item spawned, so it follows the final
            // group.
            v3EffectRedLinePos.y = traCurInitItem.position.y+2;
            mObjRedLineEffect.transform.position = v3EffectRedLinePos;
            NGUITools.SetActive(mObjRedLineEffect.gameObject,true);
            // Clears any earlier handlers so the line calls OnCharacterOverLineCallBack only once
            // per trigger.
            mObjRedLineEffect.OnCharacterTriggerLine = null;
            mObjRedLineEffect.OnCharacterTriggerLine+=new HastilityRodsLine.voiddelegte(OnCharacterOverLineCallBack);
        } 




        private void OnCharacterOverLineCallBack()
        {
            this.StartCoroutine(IEOnCharacterOverLineCallBack());
        }

        /// <summary>
        /// Runs the ending: fireworks and sound start at once, and the bonus monster and the allied
        /// fire begin one second later. When the line has fallen below the screen's bottom-left
        /// point, the event end and skill refill are signalled, and Reset runs four seconds after
        /// that.
        /// </summary>
        IEnumerator IEOnCharacterOverLineCallBack()
        {
            this.StartCoroutine(IECreatFireWorksEffect());
            MainManage.GetAudioManage().PlayEventHastilityFrieworks();
            yield return new WaitForSeconds(1f);
            Hashtable hashData = new Hashtable();
            hashData.Add("MoveType", 0);
            hashData.Add("StartPoint", 2);
            hashData.Add("EndPoint", 27);
            hashData.Add("MonsterType", 1);
            MainManage.GetMonsterManage().BounsMonsterDequeue(hashData);
            // The friend AI fires only when game data exists and a battle friend is present.
            if (SingletonSystem<GameData>.Instance != null)
            {
                if (MainManage.IsBattleFriendExsit)
                    MainManage.battleFriendAI.ToFire();
            }
            if(MainManage.GetPlayerAI()!=null)
                MainManage.GetPlayerAI().ToFire();

            // Polls once per second rather than every frame until the line leaves the bottom of
            // the screen.
            while (mObjRedLineEffect.transform.position.y >PetBattleManage.Instance.GetScreenLeftButtom.y)
            {
                yield return new WaitForSeconds(1);
            }
            MainManage.GetGamePlayUI().m_sm.EventEnd(4); 
            MainManage.GetGamePlayUI().m_psu.StartSkillAdd();
            yield return new WaitForSeconds(4f);
            Reset();
            yield break;
        }

        IEnumerator IECreatFireWorksEffect()
        {
            // Random.Range with ints excludes the upper bound, so 10 to 19 bursts, each lasting
            // 0.3 seconds.
            int nFireCount = UnityEngine.Random.Range(10, 20);
            while (nFireCount>0)
            {
                // Each burst lands at a random point in a 4 by 4 box centred on the player.
                Vector3 v3Top = MainManage.GetPlayer().position + new Vector3(-2, 2, 0);
                Vector3 v3Buttom = MainManage.GetPlayer().position + new Vector3(2, -2, 0);
                nFireCount -= 1;
                GameObject objFireWorksEffect = Instantiate(mObjFireWorksEffect, PetBattleManage.Instance.GetRandomPos(v3Top, v3Buttom), Quaternion.identity) as GameObject;
                // Parented to the run so the burst moves with it; each burst is destroyed before
                // the next is made.
                objFireWorksEffect.transform.parent = transform;
                MainManage.GetAudioManage().PlayCrabDeadSound();
                yield return new WaitForSeconds(0.3f);
                Destroy(objFireWorksEffect);
            }
            yield break;
        }

        private void AddMoveSpeed()
        {
            // Only the current speed is checked, so one step can pass the maximum: speed 4, max 5
            // and step 2 give a target of 6.
            if (mSpeed < mMaxSpeed)
            {
                this.StartCoroutine(IESmoothAddMoveSpeed(mSpeed + maddSpeed));
            }
        }

        private IEnumerator IESmoothAddMoveSpeed(float tarspeed)
        {
            // Splits the rise into 30 steps at 0.1 second intervals, about three seconds in all,
            // and then snaps to the exact target.
            float perfameUpValue = (tarspeed - mSpeed) / 30;
            while (mSpeed < tarspeed)
            {
                mSpeed += perfameUpValue;
                yield return new WaitForSeconds(0.1f);
            }
            mSpeed = tarspeed;
            yield break;
        }

        /// <summary>
        /// Unhooks the line, destroys this object with all group parents and spawned children, and
        /// empties the block pools. It then unloads unused assets, forces a collection, and clears
        /// the static event flag.
        /// </summary>
        private void Reset()
        {
            mObjRedLineEffect.OnCharacterTriggerLine=null;
            mObjRedLineEffect = null;
            Destroy(gameObject);
            mHastilyRodsMonsterManage.mQueueHastilyodsBricsMonster.Clear();
            mHastilyRodsMonsterManage.mQueueHastilyodsBricshootMonster.Clear();
            mHastilyRodsMonsterManage = null;
            mArrGroupParent = null;
            mHastilyRodsPoolStack = null;
            mallHastilyRodsPoolStack = null;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            EventManage.mLoadHastilyRodsEvent = false;
        }

        /// <summary>
        /// Compares the running item count with the summed counts of groups 0..curGropNum. With
        /// counts {5, 4, 6} and group 1, the sum is 9, so the group ends at the ninth item.
        /// </summary>
        private bool IsOverGroupCount(int curItemNum, int[] eachPoolCount,int curGropNum)
        {
            int tempnum = 0;
            for (int i=0;i<curGropNum+1;i++)
            {
                tempnum += eachPoolCount[i];
            }
            if (curItemNum >= tempnum)
                return true;
            return false;
        }
    }
namespace Define.HastilyRods
{
    /// <summary>
    /// Holds inactive blocks of both kinds in queues so they can be reused instead of instantiated
    /// again.
    /// </summary>
    public class HastilyRodsMonsterManage
    {
        public Queue<HastilyodsBricsMonster> mQueueHastilyodsBricsMonster = new Queue<HastilyodsBricsMonster>();

        public Queue<HastilyodsBricshootMonster> mQueueHastilyodsBricshootMonster = new Queue<HastilyodsBricshootMonster>();


        #region HastilyRodsSmash
        public void Recycle(HastilyodsBricsMonster monster)
        {
            NGUITools.SetActive(monster.GetObjCache, false);
            mQueueHastilyodsBricsMonster.Enqueue(monster);
        }

        /// <summary>
        /// Besides deactivating it, a shooting block is reset before it is queued for reuse.
        /// </summary>
        public void Recycle(HastilyodsBricshootMonster monster)
        {
            NGUITools.SetActive(monster.GetObjCache, false);
            monster.Reset();
            mQueueHastilyodsBricshootMonster.Enqueue(monster);
        }

        /// <summary>
        /// Queue.Dequeue throws on an empty queue, so callers check Count first, as
        /// InitlizeHastilyodsMonster does.
        /// </summary>
        public HastilyodsBricsMonster GetHastilyRodsBricsMonter()
        {
            return mQueueHastilyodsBricsMonster.Dequeue();
        }

        public HastilyodsBricshootMonster GetHastilyodsBricshootMonster()
        {
            return mQueueHastilyodsBricshootMonster.Dequeue();
        }

        /// <summary>
        /// Reuses a queued block of the requested kind or instantiates the prefab, then parents it
        /// and positions it at pos plus the parent's local position with z set to 0. Any other type
        /// returns null.
        /// </summary>
        public Transform InitlizeHastilyodsMonster(GameObject PreMonster, HastilyodsItemType hastilyodsItemType,
            Vector3 pos, Transform parent, HastilyodsItemDir dirType=HastilyodsItemDir.Null)
        {
            if (hastilyodsItemType == HastilyodsItemType.Brics)
            {
                HastilyodsBricsMonster monster = null;
                if (mQueueHastilyodsBricsMonster == null || mQueueHastilyodsBricsMonster.Count <= 0)
                {
                    GameObject objTemp =UnityEngine.Object.Instantiate(PreMonster) as GameObject;
                    monster = objTemp.GetComponent<HastilyodsBricsMonster>();
                    // The recycle handler is hooked only on creation, so reused blocks keep a
                    // single subscription.
                    monster.mDelRecycleHastilyRodsMonster += Recycle;
                }
                else
                {
                    monster = GetHastilyRodsBricsMonter();
                    NGUITools.SetActive(monster.GetObjCache, true);
                }
                pos.z = 0;
                monster.GetTraCache.parent = parent;
                monster.GetTraCache.localPosition = pos + parent.localPosition;
                return monster.GetTraCache;
            }
            else if (hastilyodsItemType == HastilyodsItemType.BricsButShoot)
            {
                HastilyodsBricshootMonster monster = null;
                if (mQueueHastilyodsBricshootMonster == null || mQueueHastilyodsBricshootMonster.Count <= 0)
                {
                    GameObject objTemp = UnityEngine.Object.Instantiate(PreMonster) as GameObject;
                    monster = objTemp.GetComponent<HastilyodsBricshootMonster>();
                    monster.mDelRecycleHastilyRodsMonster += Recycle;
                }
                else
                {
                    monster = GetHastilyodsBricshootMonster();
                    NGUITools.SetActive(monster.GetObjCache, true);
                }
                pos.z = 0;
                // Shooting blocks sit half a unit lower than plain blocks at the same layout
                // point.
                pos.y -= 0.5f;
                monster.GetTraCache.parent = parent;
                monster.GetTraCache.localPosition = pos + parent.localPosition;
                // With HastilyodsItemDir.Null the shooting direction is left as the block already
                // had it.
                if (dirType != HastilyodsItemDir.Null)
                    monster.mV3ShootBulletDir = GetShootDir(dirType);
                monster.InitializeMonster();
                return monster.GetTraCache;
            }
            return null;


        }

        /// <summary>
        /// Diagonal directions are not normalized and have length of about 1.41; Null and unknown
        /// values give zero.
        /// </summary>
        private Vector3 GetShootDir(HastilyodsItemDir dirType)
        {
            Vector3 temp = Vector3.zero;
            switch (dirType)
            {
                case HastilyodsItemDir.Down:
                    temp=Vector3.down;
                    break;
                case HastilyodsItemDir.Left:
                    temp= Vector3.left;
                    break;
                case HastilyodsItemDir.Right:
                    temp=Vector3.right;
                    break;
                case HastilyodsItemDir.Up:
                    temp=Vector3.up;
                    break;
                case HastilyodsItemDir.UpLeft_45degrees:
                    temp=new Vector3(-1,1,0);
                    break;
                case HastilyodsItemDir.UpRight_45degrees:
                    temp = new Vector3(1, 1, 0);
                    break;
                case HastilyodsItemDir.DownLeft_45degrees:
                    temp = new Vector3(-1, -1, 0);
                    break;
                case HastilyodsItemDir.DownRight_45degrees:
                    temp = new Vector3(1, -1, 0);
                    break;
                default:
                    break;         
            }
            return temp;
        }
        #endregion
    }
}
