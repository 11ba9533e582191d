/*
 * Drives the duck's tweens, animation clips and life state. It moves the duck along two-point
 * paths, plays clips by name, launches the fly-away once time runs out, and writes hit points plus
 * the health bar shader value. mGoldDuckDead latches on the first death, so mDelToDead fires once
 * and coin drops stop afterwards. mAnimTime carries the length of the most recent clip to the wait
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Define.GoldDuck
{	
	// 黃金鴨管理類

	public class GoldDuckManage
	{  
		// 死亡後回撥  
		public ToDead mDelToDead;
		// 回撥函式
		public delegate void ToDead();										
		
		/// <summary>
		/// Must be assigned before any animation call, since every clip lookup goes through it.
		/// </summary>
		public Animation mAnimation;										// 動畫物件				
		
		/// <summary>
		/// Written by PlayAnim, Hurt and Escape; the single-argument IEPlayAnim waits this long.
		/// </summary>
		private float mAnimTime;											// 動畫時間
		
		private bool mGoldDuckDead;											// 是否死亡
		
		public GoldDuckManage() { } 										// 預設建構式

		public void Move(Vector3 CenterPos, Vector3 Tarpos, 				// 移動方式 
		                 float time, GoldDuck goldDuck)
		{ 
			List<Vector3> listPath = new List<Vector3>();
			listPath.Add(CenterPos);
			listPath.Add(Tarpos);
			// 移動
			iTween.MoveTo(goldDuck.mObjGoldDuck, iTween.Hash(
				"path", listPath.ToArray(),
				"time", time,
				"easetype", iTween.EaseType.linear,
				"oncomplete", string.Empty
			));
			// 播放待機動畫
			Idle();
		}
		
		public void Idle()
		{	// 待機動畫
            string strNameIdle = "Move"; 
			// The clip plays at 1.5x, so a 1.0 s clip finishes in about 0.67 s, but mAnimTime
			// still records the unscaled length.
			mAnimation[strNameIdle].speed = 1.5f;
            PlayAnim(mAnimation, strNameIdle, null);
		}
		
		public void Dead(Action deadCallBack)
		{	// 死亡動畫
            // Reuses the hit clip. The callback runs as soon as the clip starts, not when it ends.
            PlayAnim(mAnimation, "Attacked", deadCallBack);
		}
		
		private void Hurt()
        {   // 受損動畫
            PlayAnim(mAnimation, "Attacked", null);
            mAnimTime = mAnimation.GetClip("Attacked").length;
        }

        public void PlayAnim(Animation anim, string animName, Action animCallBack)
        {
            anim.Play(animName);
            mAnimTime = anim.GetClip(animName).length;
            if (null != animCallBack)
            {
                // The callback runs synchronously right after Play starts. Waiting for the clip to
                // end is done separately through IEPlayAnim.
                animCallBack();
            }
        }

        public float GetHurtAnimTime()
        {
            return mAnimation.GetClip("Attacked").length;
        }

        public IEnumerator IEPlayAnim(Action animCallBack)
        {	
            // mAnimTime is read when the coroutine starts, so a clip played later does not change
            // this wait.
            yield return new WaitForSeconds(mAnimTime);
            if (null != animCallBack)
            {
                animCallBack();
            }
        }

        public IEnumerator IEPlayAnim(float time, Action animCallBack)
        {
            yield return new WaitForSeconds(time);
            if (null != animCallBack)
            {
                animCallBack();
            }
        }

		public void Escape(GoldDuck goldDuck, GoldDuckCircle goldDuckCircle, Action escapeCallBack)
		{	// 逃跑動畫
			// Runs only on the first frame where IsEscape is true, because the caller's callback
			// sets its game-over flag and Update stops calling this.
			if (goldDuck.IsEscape())
			{
				mAnimTime = 5.0f;
				// 左移或右移
				bool isLeft = (UnityEngine.Random.Range(0, 2) == 0) ? true : false;
				Vector3 moveTarget = goldDuck.mTraGoldDuck.position;
				if (isLeft)
				{
					moveTarget += new Vector3(-10, 10, 0);
				}
				else
				{
					moveTarget += new Vector3(10, 10, 0);
				}
				// Stopping the patrol tween first leaves the escape tween as the only one moving
				// the duck.
				iTween.Stop( goldDuck.mObjGoldDuck );
                // 移動動畫
				iTween.MoveTo(goldDuck.mObjGoldDuck, iTween.Hash(
					"position", moveTarget,
					"time",mAnimTime,
					"easetype", iTween.EaseType.linear
				));
                // 逃跑回調
                if (null != escapeCallBack)
                {
                    escapeCallBack();
                }
                // 好友連線時
				if (MainManage.IsBattleFriendExsit)
				{
					int goldDuckId = goldDuck.GetGoldDuckId();
					BaseServerWork<BattleServerWork>.Instance.ResetMonsterHP(goldDuckId, null);
				}

				// Passes 4 s, one second less than the 5 s fly-away.
				MainManage.GetGamePlayUI().m_sm.EventEnd(mAnimTime - 1.0f);
			}
		}

		public void Dead()
		{	// 死亡底層函式
			// The first call fires mDelToDead and sets the flag; any later call does nothing.
			if (!mGoldDuckDead)
			{	// 回撥函式存在的話則傳送
				if (null != mDelToDead)
				{
					mDelToDead();
				}
                mGoldDuckDead = true;
			}
		}

		// 連線後由伺服器主張死亡機制
		public void ServerUpdateHp(long currentHp, GoldDuck goldDuck)
		{	// 播放動畫
            Hurt();
			// 更新黃金鴨血量模組
			goldDuck.CurrentHp = currentHp;
			// The bar value is the fraction of HP lost. For example, 400 of 1000 HP left gives 1 -
			// 0.4 = 0.6 written to the shader's _Float.
			float fPercent = 1.0f - (float)goldDuck.CurrentHp / (float)goldDuck.GetTotalHp;
			goldDuck.mHpMeshRenderer.material.SetFloat("_Float", fPercent);
		}
		
		public void ItemDropDown(GoldDuckCircle goldDuckCircle) // 掉落物件
		{
			if (!mGoldDuckDead)
			{
				Vector3 circlePos = goldDuckCircle.mTraGoldDuckCircle.position;
				// Flattens z to 0 before spawning a coin at the circle; no coin is spawned once
				// the duck is dead.
				circlePos.z = 0;
				MainManage.GetItemManage().ItemDequeue(ItemType.Coin, circlePos, false, 0);
			}
		}
		
		public void ClientUpdateHp(int damage, GoldDuck goldDuck, GoldDuckCircle goldDuckCircle) // 本地更新自己血量
		{	// 播放動畫
            Hurt();

			// Subtraction goes through the clamping setter, so HP cannot drop below 0.
			goldDuck.CurrentHp -= damage;
			
			float fPercent = 1.0f - (float)goldDuck.CurrentHp / (float)goldDuck.GetTotalHp;
			goldDuck.mHpMeshRenderer.material.SetFloat("_Float", fPercent);

            // A killing hit calls Dead instead of dropping a coin. A hit the duck survives drops
            // one coin at the circle's position, and unlike ItemDropDown this keeps the circle's
            // z.
            if (goldDuck.CurrentHp <= 0)
			{	// 死亡回撥
				if (!mGoldDuckDead)
				{
					Dead();
				}
			}
			else
			{
				MainManage.GetItemManage().ItemDequeue(ItemType.Coin, goldDuckCircle.mTraGoldDuckCircle.position, false, 0);
			}
		}
		
		// 獲得隨機數
		public Vector3 GetRndPos(Vector3[] arrPos)
		{
			// Integer Range excludes the upper bound, so any index from 0 to Length-1 can be
			// picked; an empty array makes the lookup throw. The returned point always has z = 6.
			int nRnd = UnityEngine.Random.Range(0, arrPos.Length);
			Vector3 pos = arrPos[nRnd];
			pos.z = 6;
			return pos;
		}

		// 獲得隨機數
		public Vector3 GetRndPos(Transform[] arrPtPos)
		{
			int nRnd = UnityEngine.Random.Range(0, arrPtPos.Length);
			Vector3 pos = arrPtPos[nRnd].position;
			pos.z = 6;
			return pos;
		}
	}
}
