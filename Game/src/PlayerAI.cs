/*
 * Controls the player's ship: dragging moves it inside a screen-space border rectangle and tilts
 * the model, coroutines fire bullets and assist missiles, and timed bans suspend firing. StopFire
 * and ToFire share a counter, so firing resumes only once every stop has been matched by a resume.
 * While position updates are on, samples of the ship's position are sent in batches to the battle
 * server, and the reply drives the friend's ship and score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dravalix;
using Dravalix.MWKShareLib;


public class PlayerAI : BaseAI, TextureAnimationCallBack {

	// The transform's of fire points
	public Transform m_traFirePoint;
	public Transform m_traFirePointA;
	public Transform m_traFirePointB;
	// The transform's of creatured the player's character
	public Transform m_traCharacter;
	// The transform's of indicate the player
	public Transform m_traIndicate;
	// The transform's of pet points
	public Transform[] m_traPetPonit;
	// The sphere that collider
	public SphereCollider m_scSuction;
	// The transform's of suction
	private Transform m_traSuction;
	// The transform's of magnet
	private Transform m_traMagnet;
	/// <summary>
	/// Reports whether double fire is open and supplies the magnet object whose transform is cached
	/// in ChildAwake.
	/// </summary>
	public GetDrop m_gd;
	// The border the player can move at min
	public Vector2 m_v2BorderMin = Vector2.zero;
	// The border the player can move at max
	public Vector2 m_v2BorderMax = Vector2.zero;
	[HideInInspector]
	// Bullet's speed
	private float m_fShootSpeed = 30f;
	// The shooting cd
	private float m_fShootCD = 0.05f;
	// The shooting missile's shooting cd
	private float m_fShootMissileCD = 2f;
	// The size of the bullet
	private Vector3 m_v3BulletSize = new Vector3(0.6F, 0.6F, 0.6F);
	// Does the player's character can move
	private bool m_bControl = true;
	// The character's lean angles
	private Vector3 m_v3EulerAngles = Vector3.zero;
	/// <summary>
	/// World displacement applied by the latest drag step, not a per-second velocity.
	/// </summary>
	private Vector3 m_v3moveSpeed = Vector3.zero;
	private bool m_bResetting;	
	/// <summary>
	/// Drag plane that faces the camera through the point where the press landed; touch rays are
	/// projected onto it.
	/// </summary>
	private Plane mPlane;
	private Vector3 mLastPos;
	// The result adding
	private float[] m_fResultAdd = new float[3];
	/// <summary>
	/// Count of StopFire calls not yet matched by ToFire; firing runs only while it is zero.
	/// </summary>
	private int m_nStopFireTimes = 0;
	/// <summary>
	/// Set through IsMax; chooses the max-bullet dequeue over the normal one.
	/// </summary>
	private bool m_bMaxBullet;
	private BulletManage m_bm;
	private GamePlayUI m_gpu;
	
	// Animations
	private TextureAnimation m_taSwoon;
    public UIInput m_uiInputPlayerBulletLv;

    public GameObject m_objMagicStopFireEffect;
    /// <summary>
    /// Seconds left on the current fire ban; ResumeBan counts it down.
    /// </summary>
    private float m_fBanFireTime = 0;
    private bool m_bIsBanFire = false;

	/// <summary>
	/// The setter assigns only while the current speed is above zero, so once the speed is zero or
	/// below, further sets are ignored.
	/// </summary>
	public float GetShootSpeed {
		get	{
			return m_fShootSpeed;
		}
		set {
			if(m_fShootSpeed > 0) {
				m_fShootSpeed = value;
			}
		}
	}
	/// <summary>
	/// m_scSuction and m_gd must be assigned before this runs. The border corners come from screen
	/// fractions passed to ComputePoint: 0.055 to 0.945 across and 0.03 to 0.935 up.
	/// </summary>
	protected override void ChildAwake () {
		m_bm = MainManage.GetBulletManage ();
		m_gpu = MainManage.GetGamePlayUI ();
		m_v3EulerAngles = m_traCharacter.localEulerAngles;	
		
		m_v2BorderMin = m_gpu.ComputePoint(0.055F, 0.03F);
		m_v2BorderMax = m_gpu.ComputePoint(0.945F, 0.935F);
		m_traSuction = m_scSuction.transform;
		m_traMagnet = m_gd.m_objMagnet.transform;
	}	
	
	void Start () {
		StartCoroutine(DelayStart());
	}
	
	/// <summary>
	/// Hides the stop-fire effect and reads the animation state only after a two-second delay.
	/// </summary>
	private IEnumerator DelayStart()
	{
		yield return new WaitForSeconds(2);
        m_objMagicStopFireEffect.SetActive(false);
		GetAnimationState();
	}
	
	/// <summary>
	/// The selected role grants one bonus: roles 1, 3 and 4 put 0.05 into slots 0, 1 and 2 of
	/// m_fResultAdd. Role 5 raises the bomb cap on every call, so calling this twice adds two. Any
	/// other ID changes nothing.
	/// </summary>
	public void Properties() {
		switch (GameData.Instance.ActorData.UseRoleID) {
		case 1:
			m_fResultAdd[0] = 0.05F;	
			break;
		case 2:
			m_gpu.SetPlayerMaxHp (1);
			break;
		case 3:
			m_fResultAdd[1] = 0.05F;	
			break;
		case 4:
			m_fResultAdd[2] = 0.05F;	
			break;
		case 5:
			m_gpu.m_gb.m_nMaxCount += 1;
			break;
		}
	}
	
	/// <summary>
	/// Valid indexes are 0 to 2; any other index throws IndexOutOfRangeException.
	/// </summary>
	public float GetResultAdd(int nWhichOne) {
		return m_fResultAdd[nWhichOne];
	}
	
	private void DoubleClick() {
		m_gpu.m_gb.UseBomb();
	}
	
	public void IsMax(bool bMax) {
		m_bMaxBullet = bMax;
	}

    public void BanFire(float fTime)
    {
        // Keeps the longer duration, e.g. 1.5 s remaining and a new ban of 1 s leaves 1.5 s.
        m_fBanFireTime = m_fBanFireTime > fTime ? m_fBanFireTime : fTime;
        // Only the first ban calls StopFire and starts the countdown; later bans just extend the
        // timer, so one ToFire at the end balances the single StopFire.
        if (!m_bIsBanFire)
        {
            StopFire();
            m_bIsBanFire = true;
            StartCoroutine(ResumeBan());
        }
    }

    private IEnumerator ResumeBan()
    {
        m_objMagicStopFireEffect.SetActive(true);
        while(m_fBanFireTime > 0)
        {
            m_fBanFireTime -= Time.deltaTime;
            yield return null;
        }
        m_bIsBanFire = false;
        m_objMagicStopFireEffect.SetActive(false);
        ToFire();
    }

	public void ToFire() {
		// Two StopFire calls followed by one ToFire leave the count at 1, so firing stays off;
		// clamping to zero stops extra calls from building credit.
		m_nStopFireTimes--;
		if (m_nStopFireTimes <= 0) {
			m_nStopFireTimes = 0;
			PetBattleManage.Instance.SetPetBattle(true, PetBattleManage.SetWhosePet.SetPlayerPet);
			// Started by name so StopFire can stop it with StopCoroutine("Fire").
			StartCoroutine("Fire");
			StartShootMissile();
		}
	}
	
	public void StopFire() {
		m_nStopFireTimes++;
		PetBattleManage.Instance.SetPetBattle(false, PetBattleManage.SetWhosePet.SetPlayerPet);
		StopCoroutine("Fire");
		StopShootMissile();
	}

	/// <summary>
	/// Each loop handles one combination of max bullet and double fire, and each shot waits
	/// m_fShootCD (0.05 s) before firing. When a loop's condition fails, control falls through to
	/// the later loops; after the last one the coroutine restarts itself, so the first loop is
	/// checked again.
	/// </summary>
	IEnumerator Fire() {
		while(m_bMaxBullet && m_gd.IsDoubleFireOpen()) {
			yield return new WaitForSeconds(m_fShootCD);
			m_bm.PlayerMaxBulletDequeue(m_traFirePointA, m_fShootSpeed);
			m_bm.PlayerMaxBulletDequeue(m_traFirePointB, m_fShootSpeed);
		}
		while(m_bMaxBullet && !m_gd.IsDoubleFireOpen()) {
			yield return new WaitForSeconds(m_fShootCD);
			m_bm.PlayerMaxBulletDequeue(m_traFirePoint, m_fShootSpeed);
		}
		while(m_gd.IsDoubleFireOpen() && !m_bMaxBullet) {
			yield return new WaitForSeconds(m_fShootCD);
			m_bm.PlayerBulletDequeue(m_traFirePointA.position, m_fShootSpeed, m_v3BulletSize);
            m_bm.PlayerBulletDequeue(m_traFirePointB.position, m_fShootSpeed, m_v3BulletSize);
		}
		while(!m_bMaxBullet && !m_gd.IsDoubleFireOpen()) {
			yield return new WaitForSeconds(m_fShootCD);
			m_bm.PlayerBulletDequeue(m_traFirePoint.position, m_fShootSpeed, m_v3BulletSize);
		}
		StartCoroutine("Fire");
	}
	
	/// <summary>
	/// Missiles fire only while an assist friend is set.
	/// </summary>
	private void StartShootMissile() {
		if (GameData.Instance.AssistFriend != null) {
			StartCoroutine("ShootMissile");
		}
	}
	
	private void StopShootMissile() {
		if (GameData.Instance.AssistFriend != null) {
			StopCoroutine("ShootMissile");
		}
	}

	/// <summary>
	/// Each cycle releases a left and a right missile from the ship's position, then waits
	/// m_fShootMissileCD (2 s).
	/// </summary>
	private IEnumerator ShootMissile() {
		while(true) {
			GameObject bullet = m_bm.MissileBulletDequeue(m_traCache.position);			
			MissileBullet bb = bullet.GetComponent<MissileBullet>();
			bb.SetLeftOrRight(true);
			bb.Init();			
			bullet = m_bm.MissileBulletDequeue(m_traCache.position);
			bb = bullet.GetComponent<MissileBullet>();
			bb.SetLeftOrRight(false);
			bb.Init();
			yield return new WaitForSeconds(m_fShootMissileCD);
		}
	}
	
	public Vector3 PlayerSpeed() {
		return m_v3moveSpeed;
	}

	void Press(bool pressed)
	{
		if (pressed)
		{
			// Anchors the drag at the UI hit point; a release changes nothing.
			mLastPos = UICamera.lastHit.point;
			Transform trans = UICamera.currentCamera.transform;
			mPlane = new Plane(trans.rotation * Vector3.back, mLastPos);
		}
	}

	private void PlayerMove(Vector2 delta) {
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
		float dist = 0f;
		// No movement happens when the touch ray misses the drag plane.
		if (mPlane.Raycast(ray, out dist))
		{
			Vector3 currentPos = ray.GetPoint(dist);
			Vector3 offset = currentPos - mLastPos;
			// The anchor is updated before the control check, so when control is enabled again the
			// ship does not jump by the movement made while it was disabled.
			mLastPos = currentPos;
			if (!m_bControl) {
				return;
			}
			if (offset.x != 0f || offset.y != 0f)
			{
				offset = m_traCache.InverseTransformDirection(offset);
				offset.Scale(Vector3.one);
				offset = m_traCache.TransformDirection(offset);
			}
			m_v3moveSpeed = offset * PlayerData.g_dragSpeed;
			m_traCache.position += m_v3moveSpeed;
			// Lean direction comes from the sign of the screen delta: negative x gives -1,
			// anything else gives 1.
			int nDirection = 1;
			if (delta.x < 0) {
				nDirection = -1;
			}
			Lean (nDirection);
			// Clamps x and y into the border rectangle after the move; z is left unchanged.
			Vector3 pos = m_traCache.position;
			if(pos.x > m_v2BorderMax.x) {
				pos.x = m_v2BorderMax.x;
			}
			else if(pos.x < m_v2BorderMin.x) {
				pos.x = m_v2BorderMin.x;
			}
			if (pos.y > m_v2BorderMax.y) {
				pos.y = m_v2BorderMax.y;
			} else if (pos.y < m_v2BorderMin.y) {
				pos.y = m_v2BorderMin.y;
			}
			m_traCache.position = pos;
		}
	}

	/// <summary>
	/// Started and stopped by name so UpdatePositionOff can end the reporting loop.
	/// </summary>
	public void UpdatePositionOn() {
		StartCoroutine("UpdatePosition");
	}

	public void UpdatePositionOff() {
		StopCoroutine("UpdatePosition");
	}

	/// <summary>
    /// 定时向服务器上报玩家位置和分数，并同步好友的位置和分数
	/// </summary>
	/// <returns>null</returns>
	private IEnumerator UpdatePosition() {

		// A single sample is sent at once. After that, each batch holds 10 samples taken 0.1 s
		// apart, so about one request per second.
		BattleServerWork server = BattleServerWork.Instance;
		int myPid = GameData.Instance.ActorData.PID;
		int score = m_gpu.GetScore();
		List<Postion> moveList = new List<Postion>();
		
		//first update pos
		moveList.Add(GetPostion());
		server.UpdatePlayerPos(myPid, score, moveList, (result) => {
		});
		yield return new WaitForSeconds(0.1f);

		int posCount = 10;
		float waitSec = 0.1f;
		List<Postion> objectList = new List<Postion>();
        while (true)
        {

            for (int i = 0; i < posCount; i++)
            {
                objectList.Add(GetPostion());
                yield return new WaitForSeconds(waitSec);
            }

            BattleServerWork.Instance.UpdatePlayerPos(GameData.Instance.ActorData.PID, m_gpu.GetScore(),
                    objectList, result =>
                    {
                        // On success, friend positions are forwarded only when both the list and
                        // battleFriendAI exist, and the friend score is always updated.
                        if (result.isResultSuccess)
                        {
                            Action_UpdatePlayerPosResult serverResult = result.result as Action_UpdatePlayerPosResult;
							if (serverResult.PlayerPosList != null && null != MainManage.battleFriendAI ) {
                               	MainManage.battleFriendAI.Move(serverResult.PlayerPosList);	
							}
							m_gpu.UpdateFriendScore(serverResult.PlayerScore);
                        }
                    });

			// Cleared so the next batch starts empty.
			objectList.Clear();
        }
	}
	
	/// <summary>
	/// 读取当前位置 
	/// </summary>
	/// <returns>The postion.</returns>
	private Postion GetPostion()
	{
		// Copies the x, y and z of the ship's current position.
		Postion postion = new Postion() { 
			X = m_traCache.position[0] , 
			Y = m_traCache.position[1] ,
			Z = m_traCache.position[2],
		};
		return postion;
	}
	
	private void Lean(int nDirection) {
		m_bResetting = false;
		// Each call turns the model 5 degrees against the direction, limited to ±30; from 0, six
		// calls with direction 1 reach -30.
		m_v3EulerAngles[1] -= nDirection * 5;
		if (m_v3EulerAngles[1] > 30) {
			m_v3EulerAngles[1] = 30F;
		} else if (m_v3EulerAngles[1] < -30) {
			m_v3EulerAngles[1] = -30F;
		}
		m_traCharacter.localEulerAngles = m_v3EulerAngles;
		m_bResetting = true;
		// Restarting Reset lets the model ease back to level from the newest angle.
		StopCoroutine("Reset");
		StartCoroutine("Reset");		
	}
	
	/// <summary>
	/// Moves the Y angle toward zero at 5 degrees per second, so returning from 30 takes about 6 s.
	/// It snaps to exactly zero and clears the flag when it crosses.
	/// </summary>
	IEnumerator Reset() {
		while(m_bResetting) {
			if (m_v3EulerAngles[1] > 0) {
				m_v3EulerAngles[1] -= Time.deltaTime * 5;
				if (m_v3EulerAngles[1] <= 0) {
					m_v3EulerAngles[1] = 0;
					m_bResetting = false;
				}
			}
			else if (m_v3EulerAngles[1] < 0) {
				m_v3EulerAngles[1] += Time.deltaTime * 5;
				if (m_v3EulerAngles[1] >= 0) {
					m_v3EulerAngles[1] = 0;
					m_bResetting = false;
				}
			}
			m_traCharacter.localEulerAngles = m_v3EulerAngles;
			yield return null;
		}		
	}

	/// <summary>
	/// These set the flag that PlayerMove checks before moving the ship.
	/// </summary>
	public void TouchValid() {
		m_bControl = true;
	}
	
	public void TouchInvalid() {
		m_bControl = false;
	}

	public void Indicate() {
		m_traIndicate.gameObject.SetActive(true);
		StartCoroutine(IndicateLightRotate());
	}
	
	/// <summary>
	/// Spins the indicator 20 degrees every 0.1 s until the ship moves 0.1 units in x or y from
	/// where it started, then hides it.
	/// </summary>
	private IEnumerator IndicateLightRotate() {
		Vector3 positionCache = m_traCache.position;
		Vector3 eulerAngles = new Vector3(0F, 0F, 20F);
		while(Mathf.Abs(positionCache.x - m_traCache.position.x) < 0.1F && Mathf.Abs(positionCache.y - m_traCache.position.y) < 0.1F) {
			m_traIndicate.Rotate(eulerAngles);
			yield return new WaitForSeconds(0.1F);
		}
		m_traIndicate.gameObject.SetActive(false);
	}

	/// <summary>
	/// Replays the swoon texture with argument 3 whatever nWhichOne is.
	/// </summary>
	public void OnPlayEnd(int nWhichOne) {
		m_taSwoon.PlayTexture(this, 3);
	}
	
	void Update () {
		// The offset depends on frame time; at 60 fps deltaTime is about 0.0167, giving about
		// 0.00167 on each axis.
		m_traSuction.localPosition = Vector3.one * Time.deltaTime * 0.1F;
		m_traMagnet.localPosition = Vector3.one * Time.deltaTime * 0.1F;
	}
}
