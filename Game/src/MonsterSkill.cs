/*
 * Fires monster bullet patterns on a timed schedule driven by coroutines. ReadyAttack stores a
 * fire point and a MONSTER_SETTING, then ComboAttack alternates two skill numbers a set number of
 * rounds. Attack turns each skill number into bullet data plus a pattern: straight, three-way,
 * four-way, circle or aimed. The pattern calls a formation delegate once per direction, and the
 * formation takes bullets from BulletManage's pool and initialises them. Fade-in formations are
 * coroutines that clear m_bIsAttack when their last bullet is out, and Attack waits on that flag
 * before its cooldown.
 */
using UnityEngine;
using System.Collections;

public class MonsterSkill : MonoBehaviour {
	private Transform m_traPlayer;//角色Transfrom
	private Transform m_traFirePoint;//發射點
	/// <summary>
	/// Set true only by skills 104 and 105 before their fade-in formation starts. Cleared by
	/// FadeInBullet or FadeInSixBullet, so Attack holds its cooldown until every delayed bullet has
	/// been spawned.
	/// </summary>
	private bool m_bIsAttack;
	private BulletManage m_bm;//子彈管理
	/// <summary>
	/// Formations take an angle in degrees plus the bullet data, and patterns call them once per
	/// direction.
	/// </summary>
	private delegate void BulletFormationDelegate(float direction, MonsterBulletData mbd);//子彈隊形委派
	/// <summary>
	/// Last aimed angle from FollowPlayer, before the 90 degree shift.
	/// </summary>
	private float m_fAngle;
	private MONSTER_SETTING m_monsterSetting = new MONSTER_SETTING();//怪物設定
	private MonsterBulletData m_mbd = new MonsterBulletData();//怪物子彈資料
	private float[] m_fThreeAngle = new float[]{-20f, 0f, 20f};//三向攻擊角度
	private float[] m_fFourAngle = new float[]{-30f, -10f, 10f, 30f};//四向攻擊角度
	/// <summary>
	/// 雙子彈座標偏移量
	/// </summary>
	private float[] m_fOffset = new float[]{-0.3f, 0.6f};
	/// <summary>
	/// 零角度圓形隊形座標偏移量
	/// </summary>
	private Vector3[] m_v3Offset = new Vector3[]{new Vector3(-0.3f, 0.3f, 0f), 
		new Vector3(0.6f, 0f, 0f), new Vector3(-0.3f, -0.6f, 0f)};


	/// <summary>
	/// The player transform is needed only by FollowPlayer's aim. The bullet manager supplies every
	/// pooled bullet.
	/// </summary>
	private void Awake () {
		m_traPlayer = MainManage.GetPlayer();
		m_bm = MainManage.GetBulletManage();
	}

	/// <summary>
	/// 準備攻擊
	/// </summary>
	public void ReadyAttack (Transform traFirePoint, MONSTER_SETTING monsterSetting) {
		// Both values are kept in fields because the coroutines read them later. Each call starts
		// another ComboAttack alongside any that are already running.
		m_traFirePoint = traFirePoint;
		m_monsterSetting = monsterSetting;
		StartCoroutine(ComboAttack());
	}

	/// <summary>
	/// 連續攻擊：每隔一定時間進行兩種攻擊，重複進行指定次數
	/// </summary>
	private IEnumerator ComboAttack () {
		// With n_ATK_TIME = 2, the order is ATK1 series, ATK2 series, f_ATK_INTERVAL pause, and
		// then the same again. Each series finishes before the next starts because of the nested
		// yield.
		for (int i = 0; i < m_monsterSetting.n_ATK_TIME; i++) {
			yield return StartCoroutine(Attack(m_monsterSetting.n_ATK1,
			                                   m_monsterSetting.n_ATK1_TIME,
			                                   m_monsterSetting.f_ATK1_INTERVAL));
			yield return StartCoroutine(Attack(m_monsterSetting.n_ATK2,
			                                   m_monsterSetting.n_ATK2_TIME,
			                                   m_monsterSetting.f_ATK2_INTERVAL));
			yield return new WaitForSeconds(m_monsterSetting.f_ATK_INTERVAL);
		}
	}

	/// <summary>
	/// 開始攻擊：每隔指定時間攻擊指定次數
	/// </summary>
	/// <param name="nSkillNum">技能編號。</param>
	/// <param name="nTimes">次數。</param>
	/// <param name="fSkillCD">技能間隔。</param>
	private IEnumerator Attack (int nSkillNum, int nTimes, float fSkillCD) {
		// Each shot is a 0.5 s lead-in, the fire, a wait while m_bIsAttack is set, then fSkillCD.
		// For example, nTimes 3 with CD 1 takes at least 3 × 1.5 = 4.5 s. A skill number with no
		// case fires nothing but still spends the waits.
		for (int i = 0; i < nTimes; i++) {
			yield return new WaitForSeconds(0.5f);
			switch (nSkillNum) {
			//直線射擊（單一子彈）
			case 101:
				// Fresh bullet data is built for every shot and passed to each bullet of that
				// volley.
				m_mbd = new MonsterBulletData(){m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(1f, 4f)},
												m_v3ColliderSize = Vector3.one * 0.25f};
				StraightLine(m_mbd, OneBullet);
				break;
			//直線射擊（雙子彈）
			case 102:
				m_mbd = new MonsterBulletData(){m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(1f, 4f)},
												m_v3ColliderSize = Vector3.one * 0.25f};
				StraightLine(m_mbd, DoubleBullet);
				break;
			//直線射擊（三子彈）
			case 103:
				m_mbd = new MonsterBulletData(){m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(1f, 4f)},
												m_v3ColliderSize = Vector3.one * 0.25f};
				StraightLine(m_mbd, TriangleBullet);
				break;
			//直線射擊（三子彈，淡入）
			case 104:
				// Set before the formation starts, so the wait loop below sees it even though the
				// bullets come out later.
				m_bIsAttack = true;
				m_mbd = new MonsterBulletData(){m_bRotate = true,
												m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(1f, 1f), 
																				new Vector2(2f, 1f),
																				new Vector2(3f, 1f), 
																				new Vector2(4f, 1f)},
												m_v3ColliderSize = Vector3.one * 0.4f};
				StraightLine(m_mbd, ThreeBullet);
				break;
			//直線射擊（六子彈，淡入）
			case 105:
				m_bIsAttack = true;
				m_mbd = new MonsterBulletData(){m_bRotate = true,
												m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(1f, 1f), 
																				new Vector2(2f, 1f),
																				new Vector2(3f, 1f), 
																				new Vector2(4f, 1f)},
												m_v3ColliderSize = Vector3.one * 0.4f};
				StraightLine(m_mbd, SixBullet);
				break;
			//直線射擊（單一大子彈）
			case 106:
				m_mbd = new MonsterBulletData(){m_fSpeed = 5f,
												m_textureIndexs = new Vector2[]{new Vector2(8f, 3f)},
												m_v3ColliderSize = new Vector3(0.3f, 0.4f, 0.8f)};
				StraightLine(m_mbd, OneBullet);
				break;
			//三向射擊（單一子彈）
			case 201:
				m_mbd = new MonsterBulletData(){m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(5f, 1f), 
																				new Vector2(6f, 1f)},
												m_v3ColliderSize = Vector3.one * 0.35f};
				ThreeWayShoot(m_mbd, OneBullet);
				break;
			//三向射擊（雙子彈）
			case 202:
				m_mbd = new MonsterBulletData(){m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(5f, 1f), 
																				new Vector2(6f, 1f)},
												m_v3ColliderSize = Vector3.one * 0.35f};
				ThreeWayShoot(m_mbd, DoubleBullet);
				break;
			//三向射擊（三子彈）
			case 203:
				m_mbd = new MonsterBulletData(){m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(7f, 1f), 
																				new Vector2(8f, 1f)},
												m_v3ColliderSize = new Vector3(0.25f, 0.35f, 0.35f)};
				ThreeWayShoot(m_mbd, ThreeBullet);
				break;
			//三向射擊（單一大子彈）
			case 204:
				m_mbd = new MonsterBulletData(){m_fSpeed = 5f,
												m_textureIndexs = new Vector2[]{new Vector2(1f, 3f), 
																				new Vector2(2f, 3f)},
												m_v3ColliderSize = new Vector3(0.3f, 0.4f, 0.7f)};
				ThreeWayShoot(m_mbd, OneBullet);
				break;
			//四向射擊（單一子彈）
			case 301:
				m_mbd = new MonsterBulletData(){m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(1f, 2f), 
																				new Vector2(2f, 2f)},
												m_v3ColliderSize =  new Vector3(0.3f, 0.4f, 0.4f)};
				FourWayShoot(m_mbd, OneBullet);
				break;
			//四向射擊（雙子彈）
			case 302:
				m_mbd = new MonsterBulletData(){m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(1f, 2f), 
																				new Vector2(2f, 2f)},
												m_v3ColliderSize =  new Vector3(0.3f, 0.4f, 0.4f)};
				FourWayShoot(m_mbd, DoubleBullet);
				break;
			//四向射擊（三子彈）
			case 303:
				m_mbd = new MonsterBulletData(){m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(1f, 2f), 
																				new Vector2(2f, 2f)},
												m_v3ColliderSize =  new Vector3(0.3f, 0.4f, 0.4f)};
				FourWayShoot(m_mbd, ThreeBullet);
				break;
			//四向射擊（單一大子彈）
			case 304:
				m_mbd = new MonsterBulletData(){m_fSpeed = 5f,
												m_textureIndexs = new Vector2[]{new Vector2(3f, 3f), 
																				new Vector2(4f, 3f)},
												m_v3ColliderSize =  new Vector3(0.35f, 0.4f, 0.7f)};
				FourWayShoot(m_mbd, OneBullet);
				break;
			//圓形射擊（單一子彈）
			case 401:
				m_mbd = new MonsterBulletData(){m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(3f, 2f), 
																				new Vector2(4f, 2f)},
												m_v3ColliderSize =  Vector3.one * 0.3f};
				CircleShoot(m_mbd, OneBullet);
				break;
			//圓形射擊（雙子彈）
			case 402:
				m_mbd = new MonsterBulletData(){m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(3f, 2f), 
																				new Vector2(4f, 2f)},
												m_v3ColliderSize =  Vector3.one * 0.3f};
				CircleShoot(m_mbd, DoubleBullet);
				break;
			//圓形射擊（淡入雙子彈）
			case 403:
				m_mbd = new MonsterBulletData(){m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(3f, 2f), 
																				new Vector2(4f, 2f)},
												m_v3ColliderSize =  Vector3.one * 0.3f};
				// TwoBullet is called for each of the 12 circle angles, which starts 12 coroutines
				// that each fire two bullets 0.5 s apart.
				CircleShoot(m_mbd, TwoBullet);
				break;
			//圓形射擊（單一大子彈）
			case 404:
				m_mbd = new MonsterBulletData(){m_fSpeed = 5f,
												m_textureIndexs = new Vector2[]{new Vector2(5f, 3f), 
																				new Vector2(6f, 3f)},
												m_v3ColliderSize = new Vector3(0.2f, 0.4f, 0.65f)};
				CircleShoot(m_mbd, OneBullet);
				break;
			//單發導彈（單一子彈）
			case 501:
				m_mbd = new MonsterBulletData(){m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(7f, 2f)},
												m_v3ColliderSize =  Vector3.one * 0.4f,
												m_bHaveTail = true,
												m_colorTail = new Color(1f, 0.1f, 0.1f, 0.6f)};
				// The aim is taken once, at fire time, from the player's current position.
				FollowPlayer(m_mbd, OneBullet);
				break;
			//導彈（雙子彈）
			case 502:
				m_mbd = new MonsterBulletData(){m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(7f, 2f)},
												m_v3ColliderSize =  Vector3.one * 0.4f,
												m_bHaveTail = true,
												m_colorTail = new Color(1f, 0.1f, 0.1f, 0.6f)};
				FollowPlayer(m_mbd, TwoBullet);
				break;
			//導彈（三角子彈）
			case 503:
				m_mbd = new MonsterBulletData(){m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(7f, 2f)},
												m_v3ColliderSize =  Vector3.one * 0.4f,
												m_bHaveTail = true,
												m_colorTail = new Color(1f, 0.1f, 0.1f, 0.6f)};
				FollowPlayer(m_mbd, TriangleBullet);
				break;
			//導彈（單一子彈）
			case 504:
				m_mbd = new MonsterBulletData(){m_fSpeed = 5f,
												m_textureIndexs = new Vector2[]{new Vector2(7f, 3f)},
												m_v3ColliderSize =  new Vector3(0.3f, 0.4f, 0.7f),
												m_bHaveTail = true,
												m_colorTail = new Color(1f, 0.1f, 0.1f, 0.6f)};
				FollowPlayer(m_mbd, OneBullet);
				break;
			//追蹤能量球（單一子彈）
			case 505:
				m_mbd = new MonsterBulletData(){m_bRotate = true,
												m_fSpeed = 4f,
												m_textureIndexs = new Vector2[]{new Vector2(8f, 2f)},
												m_v3ColliderSize =  Vector3.one * 0.4f,
												m_bHaveTail = true,
												m_colorTail = new Color(1f, 0.1f, 0.1f, 0.6f)};
				FollowPlayer(m_mbd, OneBullet);
				break;
			//能量球射擊（單一子彈）
			case 601:
				// Uses a separate rotating-bullet pool and component, configured through
				// RotateBulletShape.Init instead of MonsterBulletData.
				GameObject bullet = m_bm.RotateBulletDequeue(m_traFirePoint.position);
				RotateBulletShape rbs = bullet.GetComponent<RotateBulletShape>();
				rbs.Init(8, 5f, 0f, false);
				break;

			}
			// Only the fade-in skills set the flag, so for other skills this loop passes straight
			// through.
			while (m_bIsAttack) {
				yield return null;
			}
			yield return new WaitForSeconds(fSkillCD);
		}
	}

	/// <summary>
	/// 直線射擊子彈隊形
	/// </summary>
	private void StraightLine (MonsterBulletData mbd, BulletFormationDelegate formation) {
		// Direction 0 is the straight-ahead angle, the same value FollowPlayer produces for a
		// player directly below.
		formation(0f, mbd);
	}

	/// <summary>
	/// 三向子彈隊形
	/// </summary>
	private void ThreeWayShoot (MonsterBulletData mbd, BulletFormationDelegate formation) {
		for (int i = 0; i < 3; i++) {
			formation(m_fThreeAngle[i], mbd);
		}
	}

	/// <summary>
	/// 四向子彈隊形
	/// </summary>
	private void FourWayShoot (MonsterBulletData mbd, BulletFormationDelegate formation) {
		for (int i = 0; i < 4; i++) {
			formation(m_fFourAngle[i], mbd);
		}
	}

	/// <summary>
	/// 圓形子彈隊行
	/// </summary>
	private void CircleShoot (MonsterBulletData mbd, BulletFormationDelegate formation) {
		for (int i = 0; i < 12; i++) {
			// 12 directions at 0, 30, …, 330 degrees cover a full circle.
			formation(30 * i, mbd);
		}
	}

	/// <summary>
	/// 追蹤子彈
	/// </summary>
	private void FollowPlayer (MonsterBulletData mbd, BulletFormationDelegate formation) {
		// Y is taken fire minus player and x player minus fire. With the player directly below,
		// Atan2(d, 0) = 90°, and subtracting 90 gives direction 0.
		m_fAngle = Mathf.Atan2(m_traFirePoint.position.y - m_traPlayer.position.y,
					      m_traPlayer.position.x - m_traFirePoint.position.x) * Mathf.Rad2Deg;
		formation(m_fAngle - 90f, mbd);
	}

	/// <summary>
	/// 單一子彈
	/// </summary>
	private void OneBullet (float direction, MonsterBulletData mbd) {
		// The bullet is dequeued at the fire point. Its x Euler angle is 90 plus the direction,
		// and the other two axes are fixed at 90.
		GameObject bullet = m_bm.MonsterBulletDequeue(m_traFirePoint.position);
		MonsterBullet mb = bullet.GetComponent<MonsterBullet>();
		bullet.transform.localEulerAngles = new Vector3(90f + direction, 90f, 90f);
		mb.m_mbd = mbd;
		mb.Init();
	}

	/// <summary>
	/// 雙子彈
	/// </summary>
	private void DoubleBullet (float direction, MonsterBulletData mbd) {
		GameObject bullet = null;
		Transform traBullet = null;
		Vector3 v3Offset = m_traFirePoint.position;//子彈偏移量
		for (int i = 0; i < 2; i++) {
			// v3Offset is not reset inside the loop, so each bullet's x builds on the one before,
			// as m_fOffset expects.
			bullet = m_bm.MonsterBulletDequeue(m_traFirePoint.position);
			traBullet = bullet.transform;
			MonsterBullet mb = bullet.GetComponent<MonsterBullet>();
			v3Offset.x += m_fOffset[i];
			traBullet.position = v3Offset;
			// Placed at its offset first, then swung about the fire point around its own up axis,
			// so the pair turns as a unit to face the direction.
			traBullet.RotateAround(m_traFirePoint.position, traBullet.up, direction);
			mb.m_mbd = mbd;
			mb.Init();
		}
	}

	/// <summary>
	/// 三角子彈
	/// </summary>
	private void TriangleBullet (float direction, MonsterBulletData mbd) {
		GameObject bullet = null;
		Transform traBullet = null;
		Vector3 v3Offset = m_traFirePoint.position;//子彈偏移量
		for (int i = 0; i < 3; i++) {
			bullet = m_bm.MonsterBulletDequeue(m_traFirePoint.position);
			traBullet = bullet.transform;
			MonsterBullet mb = bullet.GetComponent<MonsterBullet>();
			// Offsets build on each other to form the triangle. The rotation uses -direction, the
			// opposite sign from DoubleBullet.
			v3Offset += m_v3Offset[i];
			traBullet.position = v3Offset;
			traBullet.RotateAround(m_traFirePoint.position, traBullet.up, -direction);
			mb.m_mbd = mbd;
			mb.Init();
		}
	}

	/// <summary>
	/// 淡入雙子彈
	/// </summary>
	private void TwoBullet (float direction, MonsterBulletData mbd) {
		// Unlike skills 104 and 105, this path does not set m_bIsAttack before starting.
		StartCoroutine(FadeInBullet(direction, mbd, 2));
	}

	/// <summary>
	/// 淡入三子彈
	/// </summary>
	private void ThreeBullet (float direction, MonsterBulletData mbd) {
		StartCoroutine(FadeInBullet(direction, mbd, 3));
	}

	/// <summary>
	/// 淡入子彈
	/// </summary>
	private IEnumerator FadeInBullet (float direction, MonsterBulletData mbd, int nCount) {
		// All bullets go the same direction, 0.5 s apart. With nCount 3 they appear at 0, 0.5 and
		// 1.0 s, and the flag clears at 1.5 s.
		for (int i = 0; i < nCount; i++) {
			OneBullet(direction, mbd);
			yield return new WaitForSeconds(0.5f);
		}
		m_bIsAttack = false;
	}

	/// <summary>
	/// 淡入六子彈
	/// </summary>
	private void SixBullet (float direction, MonsterBulletData mbd) {
		StartCoroutine(FadeInSixBullet(direction, mbd));
	}

	private IEnumerator FadeInSixBullet (float direction, MonsterBulletData mbd) {
		// Widens the pair to x -0.5 and +0.5. Any DoubleBullet call made during these 1.5 s uses
		// this spacing.
		m_fOffset = new float[]{-0.5f, 1f};
		for (int i = 0; i < 3; i++) {
			DoubleBullet(direction, mbd);
			yield return new WaitForSeconds(0.5f);
		}
		// Restores the default spacing before releasing Attack.
		m_fOffset = new float[]{-0.3f, 0.6f};
		m_bIsAttack = false;
	}

}
