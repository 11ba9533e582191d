/*
 * Makes a cached object flash by switching it on and off every 0.2 seconds from Update, and passes
 * each damage amount it receives to the mDelUpdateGoldDuckHp delegate that its owner registers.
 */
using UnityEngine;

// 黃金鴨血量顯示與碰撞偵測類

public class ColliderDetect : MonoBehaviour 
{
	// 閃爍顯示時間
	private const float FLASHING_DISPLAY_DELAY = 0.2f;
	
	// 閃爍顯示記錄上次顯示的時間
	private float mLastDisplayTime;

	// 回撥函式宣告
	public delegate void UpdateGoldDuckHp(int damage);

	// 回撥函式物件
	public UpdateGoldDuckHp mDelUpdateGoldDuckHp;

	// 閃爍顯示的物件
	public GameObject mObjCircleCache;

	void Start () {
		
	}

	void Update () {
		// 閃爍顯示
		FlashingDisPlay();
	}

	public void Damage(DamageData damage)	// 碰撞到玩家攻擊
	{
		// The delegate is called without a null check, so a handler must be attached before any
		// damage can arrive.
		mDelUpdateGoldDuckHp(damage.m_nDamage);
	}

	private void FlashingDisPlay()
	{	// 如果物件不存在返回
		if (mObjCircleCache == null)
		{	return;	}
		
		// 如果經過的時間超過閃爍間隔則顯示開關切換
		if (Time.time - mLastDisplayTime > FLASHING_DISPLAY_DELAY)
		{
			// 記錄上次顯示時間
			mLastDisplayTime = Time.time;
			// Each switch flips activeSelf, so one full on/off cycle takes about 0.4 s: shown at 0
			// s, hidden after 0.2 s, shown again after 0.4 s.
			NGUITools.SetActive(mObjCircleCache, !mObjCircleCache.activeSelf);
		}
	}

	private void MonsterOut()
	{

	}

	private void DamagePercent()
	{

	}
}
