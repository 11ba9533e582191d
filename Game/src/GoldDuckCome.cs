/*
 * Runs one golden duck event from spawn to teardown. OutInitialize starts a coroutine that builds
 * the duck and its manager, then half a second later the target circle. It also wires the circle's
 * damage callback and, in friend battles, the server death callback and a repeating damage sync.
 * Update then patrols the duck between centre and side points, moves the circle and keeps it
 * inside the duck's area, and checks for escape. Death or escape sets mIsGoldDuckGameOver, which
 * freezes Update until Reset destroys the objects and removes the handlers.
 */
using UnityEngine;
using System.Collections;
using Define.GoldDuck;
using System;
using System.Collections.Generic;
using Dravalix.MWKShareLib;

// 黃金鴨來襲類

public class GoldDuckCome : MonoBehaviour 
{ 
	private const float STAY_TIME = 0.0f;			// 等待時間

	/// <summary>
	/// Seconds between passes of the friend-battle damage sync.
	/// </summary>
	private const float UPDATE_DELAY = 1.5f;		// 更新延遲
	
	private GoldDuckCircleManage mGoldDuckCircleManage;		// 黃金鴨黃色圓管理類
		
	private GoldDuckCircle mGoldDuckCircle;					// 黃金鴨黃色圓類
	
	public GameObject mPreDuckCircle;						// 預製圓物件
	
	public GameObject mObjGoldDuck;							// 黃金鴨物件
	
	// 移動時 - 左右的路徑的上 中 下 座標
	public Transform[] mArrLeftPt;							
	/// <summary>
	/// A random entry from these arrays is taken on each patrol leg, so each array needs at least
	/// one element.
	/// </summary>
	public Transform[] mArrCenterPt;						
	public Transform[] mArrRightPt;												
	
	// 黃金鴨初始化時要出現的位置
	public Transform mTraInitPos;							
	
	// 鴨子類 - 紀錄鴨子的座標/當前血量/總血量
	private GoldDuck mGoldDuck;						
	
	private GoldDuckManage mGoldDuckManage;				// 黃金鴨管理類
	
	private GoldDuckPt mGoldDuckPt;							// 黃金鴨點擊偵測類
	
	private ColliderDetect mColliderDetect;					// 碰撞偵測類
	/// <summary>
	/// Set on death or escape. While it is true, Update returns at once, so no patrol, escape or
	/// circle work runs.
	/// </summary>
	private bool mIsGoldDuckGameOver;          				// 黃金鴨是否遊戲結束
	// 傷害
	private int mDamage;
	
	private bool mFirstBlood;
  
	void Start ()
	{
		mIsGoldDuckGameOver = false;
	}		

	public void OutInitialize(long duckLife,float duckSpeed,float duckCircleSpeed,int sceneLeave,int deadGetScore)	// 初始化
	{
        StartCoroutine(IEOutInitialize(duckLife, duckSpeed, duckCircleSpeed, sceneLeave, deadGetScore));		
	}
	
	IEnumerator IEOutInitialize(long duckLife,float duckSpeed,float duckCircleSpeed,int sceneLeave,int deadGetScore)
	{	
        // 與好友連線時
        if (IsBattleWithFriend())
        {
            // 注冊伺服器回傳死亡結果
            MainManage.GetGamePlayUI().m_sm.mDelServerGiveBackDeadResult += ServerGoldDuckDeadCallBack;
            // 加倍血量
            duckLife *= 2;
        }

        // Friend battles have already doubled the HP here (500 becomes 1000). The time limit is
        // fixed at 30 s.
        mGoldDuck = new GoldDuck(mObjGoldDuck, duckLife, 30.0f, transform, mTraInitPos.position,duckSpeed,
                                sceneLeave, deadGetScore);											// 初始化黃金鴨類
		// The GoldDuckPt on the spawned clone supplies the animation, the head points and the
		// health bar renderer used below.
		mGoldDuckPt = mGoldDuck.mObjGoldDuck.GetComponent<GoldDuckPt>();						// 初始化黃金鴨點擊類 
		
		mGoldDuckManage = new GoldDuckManage();													// 初始化管理類
		
		mGoldDuckManage.mAnimation = mGoldDuckPt.mAnimation;												// 遊戲物件的播片
		mGoldDuckManage.mDelToDead += GoldDuckDeadCallBack;								// 死亡回撥函式
		// Direction 0 makes the first leg run from a centre point to a right point.
		mGoldDuck.mCurGoldDuckDir = 0;																// 更新黃色圓更新方向
		Move();																						// 移動
						
		// (保險)500毫秒的延遲時間在黃金鴨出現後產生黃色圓
		yield return new WaitForSeconds(0.5f);
		
		// 獲取預製掛點的出現位置
		Vector3 v3GoldDuckCirclePos =  mGoldDuckPt.mTraHeadGoldDuck[2].position;
		// The circle starts at the third head point, so mTraHeadGoldDuck needs at least three
		// entries. Until this point, after the 0.5 s wait, the circle and its manager are null, so
		// Update skips circle work and no hit can arrive.
		v3GoldDuckCirclePos.z = -4;
		
		mGoldDuckCircle = new GoldDuckCircle(mPreDuckCircle,				// 初始化黃金鴨黃色圓類
				v3GoldDuckCirclePos, duckCircleSpeed, transform);
		
		mGoldDuckCircleManage = new GoldDuckCircleManage(mGoldDuckPt);							// 初始化黃金鴨黃色圓的管理類
		mGoldDuck.mHpMeshRenderer = mGoldDuckPt.mHPMeshRenderer;

		mColliderDetect = mGoldDuckCircle.mObjGoldDuckCircle.GetComponent<ColliderDetect>();	// 黃金鴨碰撞自身回撥
		// From here on, every hit on the circle reaches UpdateGoldDuckHpCallBack.
		mColliderDetect.mDelUpdateGoldDuckHp += UpdateGoldDuckHpCallBack;
        // 與好友連線
        if (IsBattleWithFriend())
        {
            // The sync loop starts only after the circle and all callbacks exist.
            UpdateDataFromServer();
        }
		MainManage.GetGamePlayUI().mUIEventManage.Initliaze();
	}
  
	private void UpdateGoldDuckHpCallBack(int damage) // 玩家攻打黃金鴨時會扣  HP 入口
	{     
		// The null check also skips hits after Reset, because Reset clears the manager.
		if (mGoldDuckCircleManage != null)
        {
            // Replays the move clip once the hit clip's length has passed, unless Reset has run in
            // the meantime.
            StartCoroutine(mGoldDuckManage.IEPlayAnim(mGoldDuckManage.GetHurtAnimTime(), () =>
            {
                if (mGoldDuckCircleManage != null)
                {
                    mGoldDuckManage.Idle();
                }
            }));
			// 纪录攻击
			mDamage += damage;


            // 本地遊玩
			if (!IsBattleWithFriend())
			{
				// Damage is applied locally at once here. In friend battles only a coin drops, and
				// the accumulated mDamage is sent by the sync loop, whose reply sets HP. mDamage
				// grows in both modes but is only sent and cleared in friend battles.
				if (null != mGoldDuckCircleManage &&
					null != mGoldDuck &&
					null != mGoldDuckCircle)
				{
                    mGoldDuckManage.ClientUpdateHp(damage, mGoldDuck, mGoldDuckCircle);
				}
			}
			else
			{ // 好友連線
				mGoldDuckManage.ItemDropDown(mGoldDuckCircle);
			}
		}
	}
	
	private void GoldDuckDeadCallBack() // 黃金鴨死亡時處理的入口
	{      
		// Freezes Update first, so patrol and escape checks cannot run during the death sequence.
		mIsGoldDuckGameOver = true;
		StartCoroutine(IEBossDeadEffectDisplay());
	}

	private IEnumerator IEBossDeadEffectDisplay()
	{
        // 取消碰撞偵測
        BoxCollider collider = mGoldDuck.mObjGoldDuck.GetComponent<BoxCollider>();
        if (null != collider)
        {
            // Turning off the duck's box collider keeps it from taking hits during the effects.
            collider.enabled = false;
        }
        // 關閉顯示黃金圓
		NGUITools.SetActive(mGoldDuckCircle.mObjGoldDuckCircle, false);

		// Ten rounds, 0.3 s apart, each with an effect, a random shake of up to 0.5 in x and y,
		// and a sound. That makes about 3 s in total.
		int deadEffectCount = 0;
		Vector3 currentpos = mGoldDuck.mTraGoldDuck.position;
		while (deadEffectCount < 10)
		{
			// 生成死亡特效
			deadEffectCount ++;
			MakeDeadEffect();
			// 震動動畫
            iTween.ShakePosition(mGoldDuck.mObjGoldDuck,
			                     new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 
			           UnityEngine.Random.Range(-0.5f, 0.5f), 0), 0.3f );
			// 音效
			MainManage.GetAudioManage().PlayCrabDeadSound();
			
			yield return new WaitForSeconds(0.3f);
			// Snapping back after each wait keeps the shakes from drifting the duck away from
			// where it died.
			mGoldDuck.mTraGoldDuck.position = currentpos;
		}

		// 獲得獎勵
		MainManage.GetGamePlayUI().AddScore(mGoldDuck.GetDeadGetScroe);
		Hashtable hashData = new Hashtable();
		hashData.Add("MoveType", 0);
		hashData.Add("StartPoint", 2);
		hashData.Add("EndPoint", 27);
		hashData.Add("MonsterType", 1);
        MainManage.GetMonsterManage().BounsMonsterDequeue(hashData);
        // 通知事件結束
		MainManage.GetGamePlayUI().m_sm.EventEnd(1.0f);
		
		// After a 1 s pause the hit clip starts. Because Dead runs its callback at once, Reset
		// follows 0.3 s after the clip starts.
		yield return new WaitForSeconds(1.0f);
		// 死亡動畫顯示
        mGoldDuckManage.Dead(() =>
        {
            // 死後切換場景
            StartCoroutine(mGoldDuckManage.IEPlayAnim(0.3f, Reset));
        });
        
	}

	private void MakeDeadEffect() // 死亡時的產生地方
	{
		// 死亡特效在圓的位置上下振動一點
		Vector3 obeyPos= new Vector3((float)UnityEngine.Random.Range(-2, 2), 
			(float)(UnityEngine.Random.Range(0, 1) + 3), 0);
		// 死亡特效
		MainManage.GetEffectManage().BossDeadEffectDequeue(mGoldDuckCircle.GetCirclePos + obeyPos, 
                new Vector3(3.0f, 3.0f, 3.0f), false);
	}

	private void Move()
	{
		// Stamps the leg's start so Update can tell when mMoveNeedTime has passed.
		mGoldDuck.mCurDuckMoveTime = Time.time;
		if (mGoldDuck.mCurGoldDuckDir == 0)
		{	// 由中間向右移動
			// Each leg starts at a random centre point and ends at a random side point, tweened
			// over mMoveNeedTime.
			mGoldDuckManage.Move(mGoldDuckManage.GetRndPos(mArrCenterPt),
                                mGoldDuckManage.GetRndPos(mArrRightPt), 
			                    mGoldDuck.mMoveNeedTime, mGoldDuck);
		}
		else
		{   // 由中間向左移動
			mGoldDuckManage.Move(mGoldDuckManage.GetRndPos(mArrCenterPt),
                                 mGoldDuckManage.GetRndPos(mArrLeftPt), 
			                     mGoldDuck.mMoveNeedTime, mGoldDuck);
		}
	}
	
	private void OncompleteOnceMove()
	{

		// Only a living duck turns around; at 0 HP no new leg starts.
		if (mGoldDuck.CurrentHp > 0)
		{	// 如果掛點方向為右移動
			if (mGoldDuck.mCurGoldDuckDir == 0)
			{	// 切換方向
				mGoldDuck.mCurGoldDuckDir = 1;
			}
			else
			{	// 切換方向
				mGoldDuck.mCurGoldDuckDir = 0;
			}
			Move();
		}
	}
	
	// 重置黃金鴨事件
	private void Reset()
	{	
		//黃金鴨遊戲結束
		mIsGoldDuckGameOver = false;  
		
		// 停止黃金鴨動畫
		iTween.Stop(mGoldDuck.mObjGoldDuck);
		iTween.Stop(mGoldDuckCircle.mObjGoldDuckCircle);
		
		// 銷毀
		Destroy(gameObject);
		// Destroy takes effect at the end of the frame, so destroying this component's own object
		// above does not stop the cleanup below.
		Destroy(mGoldDuck.mObjGoldDuck);
		Destroy(mGoldDuckCircle.mTraGoldDuckCircle.gameObject);
		mGoldDuckManage.mDelToDead -= GoldDuckDeadCallBack;
		
		// 初始化
		mGoldDuckCircleManage = null; 
		mGoldDuckCircle = null;										
		mGoldDuck = null;						
		mGoldDuckManage = null;				
		mGoldDuckPt = null;	
		// The handler must be removed before the field is cleared, or the ColliderDetect on any
		// surviving circle keeps calling this object.
		mColliderDetect.mDelUpdateGoldDuckHp -= UpdateGoldDuckHpCallBack;
		mColliderDetect = null;
		// Pairs with the friend-battle subscription; removing a handler that was never added does
		// nothing.
		MainManage.GetGamePlayUI().m_sm.mDelServerGiveBackDeadResult -= ServerGoldDuckDeadCallBack;
		
		// 重置解除事件狀態
		MainManage.GetGamePlayUI().mUIEventManage.Reset();

		// 回收沒有使用到的資源
		Resources.UnloadUnusedAssets();

		// 記憶體管理類
		System.GC.Collect();
	}

	
	void Update()
	{   
		if (mIsGoldDuckGameOver)
		{	// 如果鴨到死亡或一定時間後逃跑	
			return;
		}
		
		if (mGoldDuck != null)
		{
			if (Time.time - mGoldDuck.mCurDuckMoveTime > mGoldDuck.mMoveNeedTime)
			{	// 如果移動時間超過時間
				if (Time.time - mGoldDuck.mCurDuckMoveTime > mGoldDuck.mMoveNeedTime)
				{	// 則切換方向移動
					// Leg timing comes from this time check, not from an iTween completion
					// callback. OncompleteOnceMove restamps the clock when it starts the opposite
					// leg.
					OncompleteOnceMove();
				}
			}
            // 逃跑
			mGoldDuckManage.Escape(mGoldDuck, mGoldDuckCircle, () =>
                {
                    // 逃跑回呼
                    mIsGoldDuckGameOver = true;
                    // Escape set mAnimTime to 5 s just before this callback, so Reset runs 5 s
                    // after the fly-away begins.
                    NGUITools.SetActive(mGoldDuckCircle.mObjGoldDuckCircle, false);
                    StartCoroutine(mGoldDuckManage.IEPlayAnim(Reset));
                }
            );
		}

		// ＊對於黃金鴨圓跳動偵測一半時間
		if (mGoldDuckCircle != null)
		{	
			// 黃金鴨圓移動
			if (Time.time - mGoldDuckCircle.GetCurMoveTime > mGoldDuckCircle.GetMoveTimeDelay / 2.0f)
			{
				// A new path starts every half delay while each path lasts the full delay. For
				// example, with a 2 s delay a fresh 2 s path begins every 1 s.
				mGoldDuckCircle.GetCurMoveTime = Time.time;
				mGoldDuckCircleManage.MoveTo(mGoldDuckCircle);
			}
			// 黃金鴨的區域
			mGoldDuckPt.MakeTransformInArea(mGoldDuckCircle.mTraGoldDuckCircle);
		}
	}
	
	#region WithFriend
	// 好友與玩家關聯
	bool IsBattleWithFriend()
	{
		// Friend mode needs game data, a present friend and no disconnect. A disconnect during the
		// event sends later hits to the local HP path.
		return (null != SingletonSystem<GameData>.Instance
				&& MainManage.IsBattleFriendExsit
				&& MainManage.GetGamePlayUI().IsDisconnect() == false);	
	}
	
	// 更新來自伺服器的資料
	private void UpdateDataFromServer()
	{
		StartCoroutine(IEUpdateDataFromServer());
	}
	
	// 更新來自伺服器的資料
	private IEnumerator IEUpdateDataFromServer()
	{
		// Each pass waits 1.5 s and sends any stored damage, then starts the next pass as a new
		// coroutine. The chain ends when this object is destroyed. After Reset, mGoldDuck is null
		// and nothing is sent.
		yield return new WaitForSeconds(UPDATE_DELAY); 
		if (mDamage != 0 && mGoldDuck != null)
		{
			int goldDuckId = mGoldDuck.GetGoldDuckId();
			int sentDamage = mDamage;
			mDamage = 0;
			BaseServerWork<BattleServerWork>.Instance.AttackMonster(sentDamage, goldDuckId, 
				delegate(ServerResultData resultData)
				{
					if (resultData.isResultSuccess)
					{
						var monsterDate = resultData.result as Action_AttackMonsterResult;
						long serverHp = monsterDate.MonsterHP;
						if (!mIsGoldDuckGameOver &&
							mGoldDuck != null && !mGoldDuck.IsEscape())
						{
							// The server's HP is applied while the duck is still active. After
							// death, or once IsEscape is true, the bar is forced to 0 instead.
							mGoldDuckManage.ServerUpdateHp(serverHp, mGoldDuck);
						}
						else if (mGoldDuckManage != null && mGoldDuck != null)
						{
							// 調整血量
							mGoldDuckManage.ServerUpdateHp(0, mGoldDuck);
						}
					}
					// The sent damage was taken off when the request was made, so damage dealt
					// while the request is waiting is kept for the next sync.
				}
			);
		}
		UpdateDataFromServer();
	}
	
	// 好友連線 收取結果後 判定黃金鴨死亡的CallBack
	private void ServerGoldDuckDeadCallBack()
	{
		// 如果有好友
		if (IsBattleWithFriend())
		{
			// Clears the server's HP record for this duck while still connected, then kills it
			// locally. The Dead latch keeps a repeated callback from firing mDelToDead twice.
			int goldDuckId = mGoldDuck.GetGoldDuckId();
			BaseServerWork<BattleServerWork>.Instance.ResetMonsterHP(goldDuckId, null);
		}

		// 死亡
		mGoldDuckManage.Dead();
	}
	#endregion
}
