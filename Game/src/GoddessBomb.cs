/*
 * Manages the bomb item that clears the screen. Init reads the owned count and lays out two
 * columns of five blast points; ShowGoddessBomb and AddBombCount update the counter, and UseBomb
 * spends a bomb. Bombs granted during play are spent locally first, while owned ones are spent
 * only after the server confirms through UseItemCallBack. Each use adds score and experience, then
 * plays either a single blast or, when pressed again while the ComboBombTime window is open, a
 * two-blast combo. Bomb spawns the effects, calls GoddessBomb on every monster and enemy bullet,
 * and sends percentage damage to the boss. Init must run before any use, because it fills the
 * managers and the blast points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

/// <summary>
/// 女神彈
/// </summary>
public class GoddessBomb : MonoBehaviour {

	public UILabel		m_labCount;
	public UISprite		m_spriteGoddessBomb;
	public GameObject		m_objComboBombEffect;
	public GameObject		m_objComboBombMessage;
	public GameObject		m_objLogo;
	public GameObject		m_objLogoEffect;
	public GameObject		m_objGoddessBomb;

	/// <summary>
	/// Owned bombs read from saved item data and capped at m_nMaxCount; e.g. 12 owned with the
	/// default cap of 9 gives 9.
	/// </summary>
	private int					m_nOriginalCount;
	/// <summary>
	/// Bombs granted during play by AddBombCount; they are spent before owned ones and need no
	/// server approval.
	/// </summary>
	private int					m_nAddCoiunt;

	//最大彈數
	public int					m_nMaxCount = 9;
	private Vector3[]				m_v3LeftBombPoint = new Vector3[5];
	private Vector3[]				m_v3RightBombPoint = new Vector3[5];
	private float					m_fUseBombCD = 0.5f;
	/// <summary>
	/// Cooldown after a combo use, in seconds.
	/// </summary>
	private float					m_fComboBombTime = 2;
	/// <summary>
	/// Length of the combo window in seconds. BombCD sets it to 0 during a combo so the
	/// ComboBombTime loop ends at its next check, then restores it.
	/// </summary>
	private float					m_fTriggerComboBombTime = 2;
	private float					m_fDistanceX;//生成子彈的距離
	private float					m_fDistanceY;//生成子彈的距離
	private bool				m_bCanUseBomb = false;
	private bool				m_bComboBomb = false;
	private GamePlayUI 			m_gpu;
	private EffectManage			m_em;
	private BulletManage		m_bm;
	private MonsterManage 	m_mm;

	//清除的子彈、雜兵
	private DamageData  m_dd = new DamageData();
	private GameObject[]		m_bullets;
	private BaseMonsterAI[]		m_monsters;
	private List<GameObject>	m_listBullets = new List<GameObject>();
	private List<BaseMonsterAI>	m_listMonsters = new List<BaseMonsterAI>();
	private Color				color = new Color(0.4f, 0.235f, 1, 1);


	/// <summary>
	/// 初始化
	/// </summary>
	public void Init () {
		m_dd.m_fPercentDamage = 0.1f;
		m_dd.m_strType = "GoddessBomb";
		//目前只有BOSS吃得到是暫時的數值
		m_dd.m_nDamage = 10000;

		//先取得最大彈數
		m_nOriginalCount = SingletonSystem<GameData>.Instance.GetItemCount((int)Define.ITEM_STORE_TYPE.GODDESS_BOMB);
		m_nOriginalCount = m_nOriginalCount > m_nMaxCount ? m_nMaxCount : m_nOriginalCount;
	
		//先設定轟炸區域
		m_gpu = MainManage.GetGamePlayUI();
		m_em = MainManage.GetEffectManage();
		m_bm = MainManage.GetBulletManage();
		m_mm = MainManage.GetMonsterManage();

		float fHeight = 0;
		// Heights 0.1, 0.3, 0.5, 0.7 and 0.9 give five evenly spaced rows, each paired with
		// horizontal values 0.25 and 0.75, as passed to ComputePoint.
		for (int i = 0; i < m_v3LeftBombPoint.Length; i++) {
			fHeight = 0.1f + i * 0.2f;
			m_v3LeftBombPoint[i] = m_gpu.ComputePoint(0.25f, fHeight);
			m_v3RightBombPoint[i] = m_gpu.ComputePoint(0.75f, fHeight);
		}
		// Half the gap between the columns and half the gap between rows; Bomb uses these as the
		// random jitter range, so each blast stays within its own cell.
		m_fDistanceX = (m_v3RightBombPoint[0].x - m_v3LeftBombPoint[0].x) * 0.5f;
		m_fDistanceY = (m_v3LeftBombPoint[1].y - m_v3LeftBombPoint[0].y) * 0.5f;
	}

	/// <summary>
	/// 顯示女神彈
	/// </summary>
	public void ShowGoddessBomb () {
		m_bCanUseBomb = true;
		if (m_nOriginalCount + m_nAddCoiunt > 0) {
			m_objGoddessBomb.SetActive(true);
			if (m_nAddCoiunt > 0) {
				// Shows owned and granted counts separately, e.g. "3+1"; with nothing granted it
				// shows only the total.
				m_labCount.text = m_nOriginalCount + "+" + m_nAddCoiunt;
			}else {
				m_labCount.text = (m_nOriginalCount + m_nAddCoiunt).ToString();
			}
		}
	}


	/// <summary>
	/// 使用女神彈
	/// </summary>
	public void UseBomb () {
		if (m_bCanUseBomb) {
			// The cooldown starts on every call while usable, even when no bomb ends up being
			// spent.
			StartCoroutine(BombCD());

			if (m_nAddCoiunt > 0) {
				m_nAddCoiunt--;
				ToUseBomb();
			}else if (m_nOriginalCount > 0) {
				Item item = SingletonSystem<GameData>.Instance.GetItem((int)Define.ITEM_STORE_TYPE.GODDESS_BOMB);
				// With the item record missing or empty, nothing is spent and no effect plays. The
				// server call depends on whether a battle friend is present, and both calls report
				// to UseItemCallBack.
				if(item != null && item.Count > 0) 
				{
					if (SingletonSystem<GameData>.Instance.BattleFriend != null) {
						Singleton<ServerResultManager>.Instance.BattleUseItem(item.ItemID, UseItemCallBack);
					} else {
						Singleton<ServerResultManager>.Instance.UseItem(item.ItemID, UseItemCallBack);
					}
				}
			}
		}
	}

	/// <summary>
	/// 伺服器同意使用道具 才執行效果
	/// </summary>
	private void UseItemCallBack (bool bState, object datas) {
		// The owned count drops only when the server accepts; on refusal, the press has no effect
		// beyond the cooldown.
		if (bState) {
			m_nOriginalCount--;
			ToUseBomb();
		}
	}

	/// <summary>
	/// 使用女神彈(只做角色跟炸彈的CD 不减次数）
	/// </summary>
	private void ToUseBomb () {
		//--增加玩家分數 目前只有加分
		//先讀表取得道具影響值
		STORE_ITEM_SETTING store_item_setting = ConstDataHelp.Get<STORE_ITEM_SETTING>((int)Define.SHOP_PROPERTY_TYPE.ITEM, (int)Define.ITEM_STORE_TYPE.GODDESS_BOMB);
		m_gpu.AddScore(store_item_setting.n_GET_SCORE);
		m_gpu.AddExp(store_item_setting.n_GET_EXP);

		UpdateDisplayCount();

		// m_bComboBomb is true only while a ComboBombTime window runs. That window is opened by an
		// earlier own use with a friend AI present, or by FriendUseBomb.
		if (m_bComboBomb) {
			//連續按會丟出連續的炸彈
			StartCoroutine(ShowComboBomb());
		}else {
			//播出logo動畫
			StartCoroutine(GoddessLogo());

			// Only with a friend AI does a single use notify the battle server and open the combo
			// window for a follow-up press.
			if (MainManage.battleFriendAI != null) {
				BaseServerWork<BattleServerWork>.Instance.BattleItemEvent((int)Define.ITEM.ITEM_GODDESS_BOMB, (result) =>{});
				StartCoroutine(ComboBombTime());
			}

			Bomb();
		}
	}

	/// <summary>
	/// CD時間
	/// </summary>
	private IEnumerator BombCD () {
		m_bCanUseBomb = false;

		// A combo use closes the window and holds the button for m_fComboBombTime, 2 seconds by
		// default; a normal use waits m_fUseBombCD, 0.5 seconds.
		if (m_bComboBomb) {
			float fTemp = m_fTriggerComboBombTime;
			m_fTriggerComboBombTime = 0;
			yield return new WaitForSeconds(m_fComboBombTime);

			m_fTriggerComboBombTime = fTemp;
		}else {
			yield return new WaitForSeconds(m_fUseBombCD);
		}
		
		m_bCanUseBomb = true;
	}

	/// <summary>
	/// 女神彈連打的時間
	/// </summary>
	private IEnumerator ComboBombTime () {
		m_bComboBomb = true;
		float fTime = 0;
		m_objComboBombEffect.SetActive(true);
		TweenPosition.Begin(m_objComboBombEffect, 0.5f, new Vector3(315f, 350f, 0));
		// Each pass adds 0.5 and takes 0.5 seconds of yellow-red blinking, so the default 2 gives
		// four passes, about 2 seconds.
		while(fTime < m_fTriggerComboBombTime) {
			fTime += 0.5f;
			m_spriteGoddessBomb.spriteName = "tx_itemui_goddess_yellow";
			yield return new WaitForSeconds(0.25f);
			m_spriteGoddessBomb.spriteName = "tx_itemui_goddess_red";
			yield return new WaitForSeconds(0.25f);
		}
		// Slides the effect away, restores the normal sprite and closes the window before the
		// final 0.5-second wait, so a press during that wait is no longer a combo.
		TweenPosition.Begin(m_objComboBombEffect, 0.5f, new Vector3(-365f, 350f, 0));
		m_spriteGoddessBomb.spriteName = "tx_itemui_goddess";
		m_bComboBomb = false;
		yield return new WaitForSeconds(0.5f);
		m_objComboBombEffect.SetActive(false);
	}

	public void FriendUseBomb () {
		StartCoroutine(ComboBombTime());
	}

	/// <summary>
	/// Mirrors a partner's combo with a cooldown plus one extra blast after 0.5 seconds, without
	/// logo, score or counter changes.
	/// </summary>
	public void FriendUseComboBomb () {
		StartCoroutine(BombCD());

		StartCoroutine(ComboBomb());
	}

	/// <summary>
	/// 免費炸彈
	/// </summary>
	public void FreeBomb () {
		// Plays the logo and a blast without spending a bomb, adding score or changing the
		// counter.
		StartCoroutine(GoddessLogo());
		
		Bomb();
	}

	
	/// <summary>
	/// 要轟炸的動畫場景
	/// </summary>
	private void Bomb () {
		MainManage.GetAudioManage().PlayGoddessBombSound();

		float fX = 0;
		float fY = 0;
		Vector3 v3CreateEffectPoint = Vector3.zero;

		// Each row gets one blast per column, offset randomly by up to m_fDistanceX and
		// m_fDistanceY and shown at five times normal scale.
		for (int i = 0; i < 5; i ++) {
			fX = Random.Range(-m_fDistanceX, m_fDistanceX);
			fY = Random.Range(-m_fDistanceY, m_fDistanceY);
			v3CreateEffectPoint = m_v3LeftBombPoint[i];
			v3CreateEffectPoint.x += fX;
			v3CreateEffectPoint.y += fY;
			m_em.GoddessBombEffectDequeue(v3CreateEffectPoint, Vector3.one * 5f, false);

			fX = Random.Range(-m_fDistanceX, m_fDistanceX);
			fY = Random.Range(-m_fDistanceY, m_fDistanceY);
			v3CreateEffectPoint = m_v3RightBombPoint[i];
			v3CreateEffectPoint.x += fX;
			v3CreateEffectPoint.y += fY;
			m_em.GoddessBombEffectDequeue(v3CreateEffectPoint, Vector3.one * 5f, false);
		}
		m_listMonsters = m_mm.GetAllMonsterInScene();
		m_listBullets = m_bm.GetEnemyBullets();
	
		// Monsters and bullets are copied into arrays first, so the calls below run over the set
		// gathered now, even if the managers' lists change during them.
		m_monsters = new BaseMonsterAI[m_listMonsters.Count];
		m_bullets = new GameObject[m_listBullets.Count];

		for(int i = 0; i < m_listMonsters.Count; i++) {
			m_monsters[i] = m_listMonsters[i];
		}
		for(int i = 0; i < m_listBullets.Count; i++) {
			m_bullets[i] = m_listBullets[i];
		}
		
		for(int i = 0; i < m_monsters.Length; i++) {
			m_monsters[i].GoddessBomb();
		}
		for(int i = 0; i < m_bullets.Length; i++) {
			if (m_bullets[i] != null) {
				// Only bullets are null-checked. With RequireReceiver, Unity logs an error when
				// the target has no GoddessBomb method.
				m_bullets[i].SendMessage("GoddessBomb", SendMessageOptions.RequireReceiver);
			}
		}

		//對BOSS 自機專屬DAMAGEPERCENT 雜魚專屬RETINUEDAMAGEPERCENT
		if (m_mm.GetBoss() != null) {
			// The boss receives m_dd (0.1 percent value and 10000 damage, as set in Init) plus 0.1
			// for its followers.
			m_mm.GetBoss().SendMessage("DamagePercent", m_dd, SendMessageOptions.RequireReceiver);
			m_mm.GetBoss().SendMessage("RetinueDamagePercent", 0.1f, SendMessageOptions.RequireReceiver);
		}
	}

	/// <summary>
	/// Combo sequence: an immediate blast, then after 1 second the triple-bomb event and a second
	/// blast 0.5 seconds later. Meanwhile the combo message scales from 300 to 350 while fading in,
	/// then to 400 while fading out.
	/// </summary>
	private IEnumerator ShowComboBomb () {
		//播出logo動畫
		StartCoroutine(GoddessLogo());
	
		Bomb();

		yield return new WaitForSeconds(1);

		//動畫效果
		BaseServerWork<BattleServerWork>.Instance.BattleItemEvent((int)Define.ITEM.ITEM_TRIPLE_GODDESS_BOMB, (result) =>{});
		
		StartCoroutine(ComboBomb());

		m_objComboBombMessage.SetActive(true);
		TweenScale ts = TweenScale.Begin(m_objComboBombMessage, 0.5f, Vector3.one * 350);
		ts.from = Vector3.one * 300;
		color.a = 1;
		TweenColor tc = TweenColor.Begin(m_objComboBombMessage, 0.5f, color);
		// After Begin, color stays transparent; it is the start of this fade-in and the target of
		// the later fade-out.
		color.a = 0;
		tc.from = color;
		yield return new WaitForSeconds(0.5f);
		
		TweenScale.Begin(m_objComboBombMessage, 0.5f, Vector3.one * 400);
		TweenColor.Begin(m_objComboBombMessage, 0.5f, color);
		yield return new WaitForSeconds(0.5f);
		m_objComboBombMessage.SetActive(false);
	}


	private IEnumerator ComboBomb () {
		yield return new WaitForSeconds(0.5f);

		Bomb();
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// The logo fades in from transparent over 0.5 seconds while growing from 2500 to 3500 over 1
	/// second, then fades out over the next 0.5 seconds before both objects are hidden.
	/// </summary>
	private IEnumerator GoddessLogo () {
		m_objLogo.SetActive(true);
		m_objLogoEffect.SetActive(true);
		
		Color color = Color.white;
		TweenColor tc = TweenColor.Begin(m_objLogo, 0.5f, color);
		color.a = 0;
		tc.from = color;

		TweenScale ts = TweenScale.Begin(m_objLogo, 1f, new Vector3(3500f, 3500f, 1));
		ts.from = new Vector3(2500, 2500, 1);

		yield return new WaitForSeconds(0.5f);
		TweenColor.Begin(m_objLogo, 0.5f, color);
		yield return new WaitForSeconds(0.5f);

		m_objLogo.SetActive(false);
		m_objLogoEffect.SetActive(false);
	}

	private void UpdateDisplayCount () {
		// Hides the button when no bombs remain; otherwise uses the same label format as
		// ShowGoddessBomb.
		if(m_nAddCoiunt + m_nOriginalCount <= 0) {
			m_objGoddessBomb.SetActive(false);
		}else {
			if (m_nAddCoiunt > 0) {
				m_labCount.text = m_nOriginalCount + "+" + m_nAddCoiunt;
			}else {
				m_labCount.text = (m_nOriginalCount + m_nAddCoiunt).ToString();
			}
		}
	}

	public void AddBombCount () {
		m_nAddCoiunt++;
		ShowGoddessBomb();
	}
}
