/*
 * Central audio service for the game: two music sources that crossfade, a dedicated hurt source, a
 * wind effect source, and a pool of prefab-based sound items for one-shot effects. Awake writes
 * default PlayerPrefs keys once and then reads them, so stored volumes exist before any sound
 * plays. Start plays most clips silently on pooled items in timed batches, which also fills the
 * pool. Most effect methods hand a clip to SoundDequeue, which takes an idle item from
 * m_queueSounds or instantiates one, plays it at the current effect volume and schedules
 * SoundEnqueue to deactivate and requeue it when the clip ends. Music changes run as coroutines
 * that share the m_bIsChanging flag, so only one fade adjusts volumes at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManage : MonoBehaviour {
		
		//========================================Audio=========================================================//
		
		//音频Transform
		public Transform			m_traAudioListener;
		
		#region ===================================BGMs========================================
		//两个背景音乐
		public AudioSource[]	m_asBGMs;						//播放背景音乐的两个AudioSource
		//角色被击中音效的AudioSource
		public AudioSource		m_asPlayerHurt;
		/// <summary>
		/// Unlike the other music clips, this one is not played during the Start warm-up.
		/// </summary>
		public AudioClip		m_acStartBGM;					//开始场景背景音乐
		public AudioClip		m_acChaosInto;					//混沌入口的背景音乐
		public AudioClip		m_acBossBGM;					//boss本背景音乐
		public AudioClip		m_acLuckyBGM;					//奖励游戏背景音乐
		public AudioClip		m_acFusionBGM;					//宠物融合背景音乐
		public AudioClip[]		m_acSceneBGMs;					//各个场景背景音乐
		#endregion
		
		#region ============================Game Sounds========================================
		
		public AudioClip		m_acGameResultSound;			//游戏结算音效
		public AudioClip		m_acFireworksSound;				//烟花音效
		public AudioClip		m_acValueAddSound;				//分值增加音效
		
		public AudioClip		m_acShowMissileOne;				//游戏开始,显示一命导弹音效
		public AudioClip		m_acShowMissileTwo;				//游戏开始,显示两命导弹音效
		public AudioClip		m_acGoSound;					//游戏开始,显示GO音效
		public AudioClip		m_acReadySound;					//游戏开始,显示Ready音效
		public AudioClip		m_acBossComeOnSound;			//Boss来袭音效
		public AudioClip		m_acBossDeadSound;				//Boss死亡音效
		
		public AudioClip		m_acGetCoinSound;				//吃到金币音效
		public AudioClip		m_acGetGemSound;				//吃到钻石音效
		public AudioClip		m_acGetItemSound;				//吃到道具音效
		
		public AudioClip		m_acPlayerBulletHitSound;		//玩家子弹击中音效
		public AudioClip		m_acPetBulletHitSound;			//宠物子弹击中音效
		public AudioClip		m_acMissileBulletHitSound;		//追踪导弹击中音效
		public AudioClip		m_acBossJumpSound;				//螃蟹Aome跳跃音效
		public AudioClip		m_acBossBigAttackSound;			//螃蟹Aome绝技音效
		public AudioClip		m_acBossBulletSound;			//Boss发射子弹音效
		public AudioClip		m_acIceBallSound;				//雪人发射雪球音效
		public AudioClip		m_acFatDuckWarn;				//死兆星鸭警告音效
		public AudioClip		m_acFatDuckDrop;				//死兆星鸭登场音效
		public AudioClip		m_acImpedeShoot;				//阻碍子弹发射音效
		public AudioClip		m_acGoddessBomb;				//女神宠物绝技音效
		public AudioClip		m_acWater;						//Boss大虾Water音效
		public AudioClip		m_acBossArcBullet;				//Boss大虾绝技音效
		public AudioClip		m_acFast;						//Boss大虾Fast音效
		public AudioClip		m_acCrabDead;					//Boss大虾死亡音效
		public AudioClip		m_acIceColumnDrop;				//冰柱掉落音效
		public AudioClip		m_acButtonClick;				//按钮点击音效
		public AudioClip		m_acLvUp;						//升级时音效
		public AudioClip		m_PlayerLevelUp;				//玩家升级音效
		public AudioClip		m_RolePetLevelUp;				//宠物升级音效
		
		public AudioClip		m_AlertRing;					//msg 	弹出音效
		public AudioClip		m_DeductMoney;					//从 玩家 扣除 金额， 也就是，花钱啦
		
		public AudioClip		m_OpenChestSound;				//打开宝箱的音效
		#endregion 
		
		#region ==============================Gambling========================================
		public AudioClip        m_acGamblingBGM;                // 赌博游戏背景音乐
        public AudioClip        m_acRunGambling_01;	
		public AudioClip		m_acTieRod;						// 铁棍的音效
		public AudioClip		m_acGamblingReward;				// 抽奖时候的音效
		public AudioClip		m_acGiveHp;						// 加血声音
		#endregion
		
		#region ====================Boss Pass========================================
		public AudioClip		m_acBattleSpark;				//boss 过关 战斗的火花效果声音
		public AudioClip		m_acLightningBullet;			//boss 过关 闪电子弹的效果
		public AudioClip		m_acPassBoss;					//boss 过关 音乐
		public AudioClip		m_acNextLevel;					//过下一关音乐
		public AudioClip		m_acBossShow2D;					//找到隐藏boss，二段声音
		#endregion
		
		#region ============================Rebirth==================================== 
		public AudioClip 		m_acMagicRebirth;				// 魔法复活声音
		#endregion
		
		#region =================Lucky Sounds===================================
		public AudioClip[]		m_acLuckySounds;				//幸运大雨点音效合集
		#endregion
		
		
		#region ==========================Character Sounds===========================
		public AudioClip[]		m_acCharacterEnters;			//角色登场音效合集
		public AudioClip[]		m_acCharacterhiteds;			//角色背击音效合集
		public AudioClip[]		m_acCharacterDeads;				//角色死亡音效合集
		public AudioClip[]		m_acDuckDeadSounds;				//鸭子死亡音效合集
		public AudioClip[]		m_acCharacterSkills;			//角色技能音效合集
		
		public AudioClip[]		m_acCharacterVictory;			//角色赌博胜利
		public AudioClip[]		m_acCharacterLose;				//角色赌博失败
		
		public AudioClip[]      m_acCharacterGetFasts;          //player获得会后语录
		public AudioClip[]      m_acCharacterGetMaxs;           //player 获得Max 语录
		#endregion
		
		#region ==========================Reward == HP
		public AudioClip		m_acgetLoginReward; 			 //活动奖励Reward 音效
		#endregion
		
		#region ============================Receive Activiry Awards Sound==========================//
		public AudioClip		m_acReceiveActivityAwardsSound;  //关卡醉酒连续事件 Receive Activity Awards Sound
		#endregion

		//===========================================PlayerPrefs=======================================//
		
		//初始化声音组件的个数
		private int						m_nInitializeCount = 50;
		//当前播放背景音乐的AudioSource
		private int 					m_nCurAudioSource = 1;
		//音效音量
		private float					m_SoundVolume = 1.0f;
	
		//背景音乐音量
		private float					m_BGMVolume = 1.0f;
		
		/// <summary>
		/// Idle sound items; an item sits in this queue only while inactive, between SoundEnqueue
		/// and the next dequeue.
		/// </summary>
		private Queue<GameObject>		m_queueSounds = new Queue<GameObject>();

		//当前声音组件的个数
		private int						m_nSoundItemCount = 0;
		//是否是风中特效背景音效暂停
		private bool					m_bIsWindEffectStop = false;
		//是否背景音乐正在淡入淡出特效中
		private bool					m_bIsChanging = false;

		//声音组件的Transform
		private Transform				m_traCache;
		//声音组件的Prefab
		public GameObject m_preSounds;

		//==============================================================================================//
		public AudioClip	m_eventHastilityFireWorks ;
		
		//装备声音
		public AudioClip m_acWearEquip;
		public AudioClip m_acTakeOffEquip;
		
		void Awake()
		{
			// Parent for every instantiated sound item; item positions are set as local offsets
			// under it.
			m_traCache = transform;

			// Order matters: FirstGame must run before LoadVolume so the volume and Sensitivity
			// keys exist when read. LoadVolume sets both volumes to 0 when
			// CmBillingAndroid.Instance.IsMusicEnabled() returns false, and sets
			// PlayerData.g_dragSpeed to Sensitivity plus 1, so the default 0.2 gives 1.2.
			FirstGame();
			
			LoadVolume();
		}

		void Start () 
		{
			// Warm-up runs as a coroutine so its batches can be spaced out by WaitForSeconds
			// instead of all running in this frame.
			StartCoroutine(StartInitialize());
		}
		
		/// <summary>
		/// Plays each listed clip once at volume 0 through InitializeSoundItem, in batches
		/// separated by 0.5 s waits; because InitializeSoundItem only reuses items after 50 calls,
		/// this pass also grows the item pool.
		/// </summary>
		IEnumerator StartInitialize()
		{
			InitializeSoundItem(m_acChaosInto);
			InitializeSoundItem(m_acBossBGM);
			InitializeSoundItem(m_acLuckyBGM);
			InitializeSoundItem(m_acFusionBGM);
			InitializeSoundItem(m_acGameResultSound);
			InitializeSoundItem(m_acFireworksSound);
			InitializeSoundItem(m_acValueAddSound);
			InitializeSoundItem(m_acShowMissileOne);
			InitializeSoundItem(m_acShowMissileTwo);
			InitializeSoundItem(m_acGoSound);
			yield return new WaitForSeconds(0.5f);

			InitializeSoundItem(m_acReadySound);
			InitializeSoundItem(m_acBossComeOnSound);
			InitializeSoundItem(m_acBossDeadSound);
			InitializeSoundItem(m_acGetCoinSound);
			InitializeSoundItem(m_acGetGemSound);
			InitializeSoundItem(m_acGetItemSound);
			InitializeSoundItem(m_acPlayerBulletHitSound);
			InitializeSoundItem(m_acPetBulletHitSound);
			InitializeSoundItem(m_acMissileBulletHitSound);
			InitializeSoundItem(m_acBossJumpSound);
			yield return new WaitForSeconds(0.5f);

			InitializeSoundItem(m_acBossBigAttackSound);
			InitializeSoundItem(m_acBossBulletSound);
			InitializeSoundItem(m_acIceBallSound);
			InitializeSoundItem(m_acFatDuckWarn);
			InitializeSoundItem(m_acFatDuckDrop);
			InitializeSoundItem(m_acImpedeShoot);
			InitializeSoundItem(m_acGoddessBomb);
			yield return new WaitForSeconds(0.5f);
			
			InitializeSoundItem(m_acWater);
			InitializeSoundItem(m_acBossArcBullet);
			InitializeSoundItem(m_acFast);
			InitializeSoundItem(m_acCrabDead);
			InitializeSoundItem(m_acIceColumnDrop);
			InitializeSoundItem(m_acButtonClick);
			InitializeSoundItem(m_acLvUp);
			InitializeSoundItem(m_PlayerLevelUp);
			yield return new WaitForSeconds(0.5f);

			InitializeSoundItem(m_RolePetLevelUp);
			InitializeSoundItem(m_AlertRing);
			InitializeSoundItem(m_DeductMoney);
			InitializeSoundItem(m_acTieRod);
			InitializeSoundItem(m_acRunGambling_01);
			InitializeSoundItem(m_acGamblingBGM);
			InitializeSoundItem(m_acGamblingReward);
			InitializeSoundItem(m_OpenChestSound);
			InitializeSoundItem(m_acGiveHp);
			InitializeSoundItem(m_acBattleSpark);
			InitializeSoundItem(m_acPassBoss);
			InitializeSoundItem(m_acNextLevel);
			InitializeSoundItem(m_acBossShow2D);
			InitializeSoundItem(m_acMagicRebirth);

			yield return new WaitForSeconds(0.5f);
					
			// Each array gets its own coroutine, started in the same frame; each runs its whole
			// loop before its first yield, so every array clip is warmed in this frame.
			StartCoroutine(InitializeSoundItems(m_acSceneBGMs));
			StartCoroutine(InitializeSoundItems(m_acLuckySounds));
			StartCoroutine(InitializeSoundItems(m_acCharacterEnters));
			StartCoroutine(InitializeSoundItems(m_acCharacterhiteds));
			StartCoroutine(InitializeSoundItems(m_acCharacterDeads));
			StartCoroutine(InitializeSoundItems(m_acDuckDeadSounds));
			StartCoroutine(InitializeSoundItems(m_acCharacterVictory));
			StartCoroutine(InitializeSoundItems(m_acCharacterLose));
			StartCoroutine(InitializeSoundItems(m_acCharacterGetFasts));
			StartCoroutine(InitializeSoundItems(m_acCharacterGetMaxs));
			StartCoroutine(InitializeSoundItems(m_acCharacterSkills));
		}

		IEnumerator InitializeSoundItems(AudioClip[] acs)
		{
			// Null entries are skipped, so these arrays may have empty slots; the wait after the
			// loop only delays this coroutine's completion.
			foreach(AudioClip ac in acs)
			{
				if(null != ac)
				{
					InitializeSoundItem(ac);
				}
			}

			yield return new WaitForSeconds(1.0f);
		}

		//第一次进这个游戏，需要初始化声音的开关
		private void FirstGame()
		{
			// The FirstEnterGameSet key marks that defaults were written; once it exists, values
			// the player changed are never overwritten here.
			if(PlayerPrefs.HasKey("FirstEnterGameSet")) return;

			PlayerPrefs.SetInt("FirstEnterGameSet" , 1);

			PlayerPrefs.SetFloat("MusicVolume" , 0.5f);

			PlayerPrefs.SetFloat("SoundVolume" , 0.5f);

			PlayerPrefs.SetFloat("Sensitivity",0.2f);
		}

		//载入上次声音音量
		private void LoadVolume()
		{
			//bg music
			m_BGMVolume = CmBillingAndroid.Instance.IsMusicEnabled() ? PlayerPrefs.GetFloat("MusicVolume") : 0;

			//fx
			m_SoundVolume = CmBillingAndroid.Instance.IsMusicEnabled() ? PlayerPrefs.GetFloat("SoundVolume") : 0;

			//drag speed
			PlayerData.g_dragSpeed = PlayerPrefs.GetFloat("Sensitivity") + 1;
		}

		/// <summary>
		/// true puts the listener at its parent's local origin; false moves it to local (1000,
		/// 1000, 1000). Only the position changes, nothing is enabled or disabled.
		/// </summary>
		public void IsListener(bool bListener)
		{
			if(bListener)
				m_traAudioListener.localPosition = Vector3.zero;
			else
				m_traAudioListener.localPosition = new Vector3(1000 , 1000 , 1000);
		}

		//设置背景音乐的音量
		public void SetBGMVolume(float volume)
		{
			// Unlike SetSoundVolume, this applies to both music sources at once, including one
			// mid-fade; a running PlayBGM or ContinuePlay then aims for the new value because its
			// loop rereads m_BGMVolume. Nothing is written to PlayerPrefs here.
			m_BGMVolume = volume;
			
			foreach(AudioSource audio in m_asBGMs)
			{
				audio.volume = volume;
			}
		}

		//设置音效的音量
		public void SetSoundVolume(float volume)
		{
			// Only stored: effects already playing keep their volume, and the new value applies
			// from the next SoundDequeue, PlayPlayerHurtSound or wind fade-in.
			m_SoundVolume = volume;
		}

		//返回背景音乐的音量
		public float GetBGMVolume()
		{
			return m_BGMVolume;
		}

		//返回音效的音量
		public float GetSoundVolume()
		{
			return m_SoundVolume;
		}

		//播放开始场景的背景音乐
		public void PlayStartBGM()
		{
			StartCoroutine(PlayBGM(m_acStartBGM));
		}
		
		//播放对应场景的背景音乐
		//0－场景1,1－场景2,2－场景3,3－场景4,4－场景5
		public void PlaySceneBGM(int SceneBGMNum)
		{
			// SceneBGMNum indexes m_acSceneBGMs directly and must lie within its length.
			StartCoroutine(PlayBGM(m_acSceneBGMs[SceneBGMNum]));
		}
		
		//播放混沌入口的背景音乐
		public void PlayChaosIntoBGM()
		{
			StartCoroutine(PlayBGM(m_acChaosInto));
		}
		
		//播放boss本的背景音乐
		public void PlayBossBGM()
		{	
			StartCoroutine(PlayBGM(m_acBossBGM));
		}
		
		//播放奖励游戏的背景音乐
		public void PlayLuckyBGM()
		{
			StartCoroutine(PlayBGM(m_acLuckyBGM));
		}
		
		//播放宠物融合的背景音乐
		public void PlayFusionBGM()
		{
			StartCoroutine(PlayBGM(m_acFusionBGM));
		}
		
		/// <summary>
		/// Waits until no other fade holds m_bIsChanging, then takes it, so PlayBGM, Stop and
		/// ContinuePlay never adjust volumes together; a call made during a fade is delayed, not
		/// dropped.
		/// </summary>
		IEnumerator PlayBGM(AudioClip ac)
		{
			while(m_bIsChanging) yield return null;

			m_bIsChanging = true;
			// nTemp keeps the outgoing source; the index wraps to 0 at the array end, so with two
			// sources it alternates 1, 0, 1. m_nCurAudioSource starts at 1, so the first track
			// plays on index 0.
			int nTemp = m_nCurAudioSource;
			m_nCurAudioSource++;
			if(m_nCurAudioSource >= m_asBGMs.Length) m_nCurAudioSource = 0;
			
			m_asBGMs[m_nCurAudioSource].clip = ac;
			m_asBGMs[m_nCurAudioSource].volume = 0;
			m_asBGMs[m_nCurAudioSource].Play();

			// Both sources move 0.5 volume per second in opposite directions until the new one
			// reaches m_BGMVolume: about one second at the default 0.5, two at 1.0. If m_BGMVolume
			// is 0 the loop is skipped and the old track stops at once.
			while(m_asBGMs[m_nCurAudioSource].volume < m_BGMVolume)
			{
				m_asBGMs[nTemp].volume -= Time.deltaTime * 0.5f;
				m_asBGMs[m_nCurAudioSource].volume += Time.deltaTime * 0.5f;
				yield return null;
			}

			// Releasing the flag, stopping the old source and snapping the new one to the exact
			// target all happen in one frame, so no waiting coroutine runs in between, and the
			// last frame's overshoot is removed.
			m_bIsChanging = false;
			m_asBGMs[nTemp].volume = 0;
			m_asBGMs[nTemp].Stop();
			
			m_asBGMs[m_nCurAudioSource].volume = m_BGMVolume;
		}
			
		//停止背景音乐
		public void StopBGM()
		{
			StartCoroutine(Stop());
		}
		
		/// <summary>
		/// Fades the current source out at 0.5 volume per second (one second from the default 0.5)
		/// and then stops it, leaving its clip assigned so ContinuePlay can restart it.
		/// </summary>
		IEnumerator Stop()
		{
			while(m_bIsChanging) yield return null;
				
			m_bIsChanging = true;
			
			while(m_asBGMs[m_nCurAudioSource].volume  > 0)
			{
				m_asBGMs[m_nCurAudioSource].volume -= Time.deltaTime * 0.5f;
				yield return null;
			}

			m_asBGMs[m_nCurAudioSource].volume = 0;
			m_bIsChanging = false;

			m_asBGMs[m_nCurAudioSource].Stop();
		}
		
		//立即停止背景音乐
		public void StopBGMNow()
		{
			// Unlike Stop, this neither waits for nor takes m_bIsChanging, and it touches only the
			// current source.
			m_asBGMs[m_nCurAudioSource].volume = 0;
			m_asBGMs[m_nCurAudioSource].Stop();
		}
		
		//继续播放背景音乐
		public void ContinuePlayBGM()
		{
			StartCoroutine(ContinuePlay());
		}
		
		/// <summary>
		/// Play after a Stop starts the current clip from the beginning; it fades in from 0 to
		/// m_BGMVolume at 0.5 per second under the same m_bIsChanging lock as PlayBGM.
		/// </summary>
		IEnumerator ContinuePlay()
		{
			while(m_bIsChanging) yield return null;

			m_bIsChanging = true;
			m_asBGMs[m_nCurAudioSource].volume = 0;
			m_asBGMs[m_nCurAudioSource].Play();
			
			while(m_asBGMs[m_nCurAudioSource].volume < m_BGMVolume)
			{
				m_asBGMs[m_nCurAudioSource].volume += Time.deltaTime * 0.5f;
				yield return null;
			}
			
			m_bIsChanging = false;
			
			m_asBGMs[m_nCurAudioSource].volume = m_BGMVolume;
		}
		
		//播放游戏结算的音效
		public void PlayGameResultSound()
		{
			// One-shot effects like this go through SoundDequeue, so several can overlap, each on
			// its own pooled item.
			SoundDequeue(m_acGameResultSound);
		}
		
		//播放烟花音效
		public void PlayFireworksSound()
		{
			SoundDequeue(m_acFireworksSound);
		}
		
		//播放分值增加音效
		public void PlayValueAddSound()
		{
			SoundDequeue(m_acValueAddSound);
		}
		
		//根据角色ID播放角色登场的音效
		public void PlayCharacterEnterSound(int nNum)
		{
			// nNum is used as a zero-based index as given, unlike the death and hurt sounds, which
			// subtract 1 from a role ID.
			SoundDequeue(m_acCharacterEnters[nNum]);
		}
		
		//播放开始游戏时显示一条命时的音效
		public void PlayShowMissileOneSound()
		{
			SoundDequeue(m_acShowMissileOne);
		}
		
		//播放开始游戏时显示两条命时的音效
		public void PlayShowMissileTwoSound()
		{
			SoundDequeue(m_acShowMissileTwo);
		}
		
		//播放开始游戏时GO的音效
		public void PlayGoSound()
		{
			SoundDequeue(m_acGoSound);
		}
		
		//播放开始游戏时Ready的音效
		public void PlayReadySound()
		{
			SoundDequeue(m_acReadySound);
		}
		
		//播放BOSS来袭的音效
		public void BossComeOnSound()
		{
			SoundDequeue(m_acBossComeOnSound);
		}
		
		//播放BOSS死亡的音效
		public void BossDeadSound()
		{
			SoundDequeue(m_acBossDeadSound);
		}
		
		//播放鸭子死亡的音效
		public void PlayDuckDeadSound () 
		{
			// Random.Range with int arguments excludes the upper bound, so a is 0 to 3 and
			// m_acDuckDeadSounds needs at least four entries.
			int a = Random.Range(0,4);
			
			SoundDequeue(m_acDuckDeadSounds[a]);
		}
		
		//播放角色技能音效
		public void PlayCharacterSkillSound(int nNum)
		{
			SoundDequeue(m_acCharacterSkills[nNum]);
		}
		
		//播放玩家被杀的音效
		public void PlayPlayerDeadSound()
		{
			// Role IDs start at 1 here: ConstDataID 1 selects m_acCharacterDeads[0].
			SoundDequeue(
				m_acCharacterDeads[SingletonSystem<GameData>.Instance.CurrentRole.ConstDataID -1]);
		}
		
		//播放获得金币的音效
		public void PlayGetCoinSound()
		{
			SoundDequeue(m_acGetCoinSound);
		}
		
		//播放获得宝石的音效
		public void PlayGetGemSound()
		{
			SoundDequeue(m_acGetGemSound);
		}
		
		//播放获得道具的音效
		public void PlayGetItemSound()
		{
			SoundDequeue(m_acGetItemSound);
		}
		
		//播放钻的子弹击中的音效
		public void PlayPlayerBulletHitSound()
		{
			SoundDequeue(m_acPlayerBulletHitSound);
		}

		//播放宠物的子弹击中的音效
		private void PlayPetBulletHitSound()
		{
			SoundDequeue(m_acPetBulletHitSound);
		}
		
		//播放MissileBullet击中音效
		public void PlayMissileBulletHitSound()
		{
			SoundDequeue(m_acMissileBulletHitSound);
		}
		
		//播放BOSS跳跃音效
		public void PlayBossJumpSound()
		{
			SoundDequeue(m_acBossJumpSound);
		}
		
		//播放BOSS大招音效
		public void PlayBossBigAttackSound()
		{
			SoundDequeue(m_acBossBigAttackSound);
		}
		
		//播放BOSS子弹音效
		public void PlayBossBulletSound ()
		{
			SoundDequeue(m_acBossBulletSound);
		}
		
		//播放Ice Ball音效
		public void PlayIceBallSound()
		{
			SoundDequeue(m_acIceBallSound);
		}
		
		//播放幸运游戏声音
		public void PlayLuckySound(int nNum)
		{
			SoundDequeue(m_acLuckySounds[nNum]);
		}
		
		//播放死亡星鸭子出场音效
		public void PlayFatDuckWarnSound()
		{
			// Uses the positioned overload, placing the item at local (1.5, 1.5, 1.5) instead of
			// the default (0.5, 0.5, 0.5).
			SoundDequeue(m_acFatDuckWarn,Vector3.one * 1.5f);
		}
		
		//播放死亡星鸭子掉落音效
		public void PlayFatDuckDropSound()
		{
			SoundDequeue(m_acFatDuckDrop,Vector3.one *1.5f);
		}
		
		//播放阻碍物子弹发射音效
		public void PlayImpedeShootSound()
		{
			SoundDequeue(m_acImpedeShoot);
		}
		
		//播放女神宠物绝技音效
		public void PlayGoddessBombSound()
		{
			SoundDequeue(m_acGoddessBomb);
		}
		
		//播放Water音效
		public void PlayWaterSound()
		{
			SoundDequeue(m_acWater);
		}
		
		//播放大虾绝技音效
		public void PlayBossArcBulletSound()
		{
			SoundDequeue(m_acBossArcBullet);
		}
		
		//播放大虾的fast 的声音
		public void PlayFastSound()
		{
			SoundDequeue(m_acFast);
		}
		
		//播放大虾死亡音效
		public void PlayCrabDeadSound()
		{
			SoundDequeue(m_acCrabDead);
		}
		
		//播放冰柱掉落音效
		public void PlayIceColumnDropSound()
		{
			SoundDequeue(m_acIceColumnDrop);
		}
		
		//播放按钮点击音效
		public void PlayButtonClick()
		{
			SoundDequeue(m_acButtonClick);
		}
		
		//播放升级音效
		public void PlayLvUp()
		{
			SoundDequeue(m_acLvUp);
		}
		
		//播放活动奖励的音效
		public void PlayGetLoginReward()
		{
			SoundDequeue(m_acgetLoginReward);
		}
		
		//播放捧铁棍音效
		public void PlayTieRodSound()
		{
			SoundDequeue(m_acTieRod);
		}
		
		//Play Run Gabling Sound        
		public void PlayRunGamblingSound()
		{
			SoundDequeue(m_acRunGambling_01);
		}
		
		// Play Gambling Game
		public void PlayGamblingBGM()
		{
			// Goes through the music crossfade, not the effect pool.
			StartCoroutine(PlayBGM(m_acGamblingBGM));
		}
		
		//播放抽奖过程中下注的音效
		public void PlayGamblingReward()
		{
			SoundDequeue(m_acGamblingReward);
		}
		
		//播放打开宝箱的音效
		public void PlayOpenChestSound()
		{
			SoundDequeue(m_OpenChestSound);
		}
		
		//播放玩家升级的音效
		public void PlayPlayerLevelUp()
		{
			SoundDequeue(m_PlayerLevelUp);
		}
		
		//播放宠物升级的音效
		public void PlayerRolePetLevelUp()
		{
			SoundDequeue(m_RolePetLevelUp);
		}
		
		//播放msg的警告音效
		public void PlaymAlertRingSound()
		{
			SoundDequeue(m_AlertRing);
		}
		
		//从玩家的金额中扣除金额的音效
		public void PlayDeductMoneySound()
		{
			SoundDequeue(m_DeductMoney);
		}
		
		//播放加血的音效
		public void PlayGiveHp()
		{
			SoundDequeue(m_acGiveHp);
		}
		
		//播放五次铁棍后BOSS过关时的的爆炸火花效果的声音
		public void PlayBattleSpark()
		{
			SoundDequeue(m_acBattleSpark);
		}
		
		//播放过关boss的音乐
		public void PlayPassBoss()
		{
			SoundDequeue(m_acPassBoss);
		}
		
		//播放下一关的音乐
		public void PlayNextLevel()
		{
			SoundDequeue(m_acNextLevel);
		}
		
		//播放隐藏Boss2段音效
		public void PlayBossShow2D()
		{
			SoundDequeue(m_acBossShow2D);
		}
		
		//播放复活音效
		public void PlayMagicRebirth()
		{
			SoundDequeue(m_acMagicRebirth);
		}
		
		//播放铁棍打bossi时的音效
		public void PlayLightningBullet()
		{
			SoundDequeue(m_acLightningBullet);
		}
		
		//播放角色胜利赌博音效
		public void PlayVictory(int nNum)
		{
			SoundDequeue(m_acCharacterVictory[nNum]);
		}
		
		//播放角色失败赌博音效
		public void PlayLose(int nNum)
		{
			SoundDequeue(m_acCharacterLose[nNum]);
		}
		
		//播放角色Fast语录
		public void PlayGetFast()
		{
			// Reads ActorData.UseRoleID rather than CurrentRole.ConstDataID; ID 1 maps to index 0.
			int nNum = SingletonSystem<GameData>.Instance.ActorData.UseRoleID -1;
			SoundDequeue(m_acCharacterGetFasts[nNum]);
		}
		
		//播放角色Max语录
		public void PlayGetMax()
		{
			int nNum = SingletonSystem<GameData>.Instance.ActorData.UseRoleID - 1;
			SoundDequeue(m_acCharacterGetMaxs[nNum]);
		}
		
		//初始化声音组件
		void InitializeSoundItem(AudioClip acSound)
		{
			// Warm-up counterpart of SoundDequeue: plays the clip silently and returns the item
			// after a fixed 0.1 s instead of the clip length.
			GameObject goTemp = null;

			// Pooled items are reused only after m_nInitializeCount (50) calls; the first 50 calls
			// always instantiate, even if earlier items are already back in the queue, so at least
			// 50 items get created.
			if(m_queueSounds.Count > 0 &&
				m_nSoundItemCount >= m_nInitializeCount)
			{
				goTemp = m_queueSounds.Dequeue();
				goTemp.SetActive(true);
			}
			else
			{
				// m_preSounds must carry an AudioSource, which is read below through GetComponent.
				goTemp = (GameObject)GameObject.Instantiate(m_preSounds);

                if (null != m_traCache)
                {
                    goTemp.transform.parent = m_traCache;
                }
			}

			// Counts every warm-up call, reused or not; SoundDequeue never changes this counter.
			m_nSoundItemCount++;
			
			AudioSource asSound = goTemp.GetComponent<AudioSource>();
			asSound.clip = acSound;
			// Volume 0 keeps warm-up silent; SoundDequeue sets m_SoundVolume when it later reuses
			// the item.
			asSound.volume = 0;
			asSound.Play();

			StartCoroutine(SoundEnqueue(goTemp , 0.1f));
		}

		//声音排队
		float SoundDequeue(AudioClip acSound)
		{
			GameObject goTemp = null;

			// Takes any idle item; a new one is instantiated only when the queue is empty, so the
			// pool grows to the peak number of effects playing at once.
			if(m_queueSounds.Count > 0)
			{
				goTemp = m_queueSounds.Dequeue();
				goTemp.SetActive(true);
			}
			else
			{
				goTemp = (GameObject)GameObject.Instantiate(m_preSounds);

                if (null != m_traCache)
                {
                    goTemp.transform.parent = m_traCache;
                }
			}

			// Reused items may still hold the other overload's position, so the local position is
			// always reset, here to (0.5, 0.5, 0.5) under m_traCache.
			goTemp.transform.localPosition = Vector3.one * 0.5f;
			
			AudioSource asSound = goTemp.GetComponent<AudioSource>();
			asSound.clip = acSound;
			// Volume is read once at play time; later SetSoundVolume calls do not reach this item
			// until it is played again.
			asSound.volume = m_SoundVolume;
			asSound.Play();

			// acSound must not be null, since clip.length is read here and below. The item stays
			// busy for exactly the clip length, e.g. a 2.3 s clip returns to the pool 2.3 s later;
			// that length is also returned.
			StartCoroutine(SoundEnqueue(goTemp , asSound.clip.length));

			return asSound.clip.length;
		}

		//声音排队
		float SoundDequeue(AudioClip acSound , Vector3 position)
		{
			GameObject goTemp = null;

			if(m_queueSounds.Count > 0)
			{
				goTemp = m_queueSounds.Dequeue();
				goTemp.SetActive(true);
			}
			else
			{
				goTemp = (GameObject)GameObject.Instantiate(m_preSounds);

                if (null != m_traCache)
                {
                    goTemp.transform.parent = m_traCache;
                }
			}

			// Same as the other overload except that the caller chooses the local position.
			goTemp.transform.localPosition = position;
			
			AudioSource asSound = goTemp.GetComponent<AudioSource>();
			asSound.clip = acSound;
			asSound.volume = m_SoundVolume;
			asSound.Play();

			StartCoroutine(SoundEnqueue(goTemp , asSound.clip.length));

			return asSound.clip.length;
		}

		//归还声音组件到对象池
		IEnumerator SoundEnqueue(GameObject sound , float fTime)
		{
			// WaitForSeconds follows Time.timeScale, so while timeScale is 0 items are not
			// returned and new effects instantiate fresh items.
			yield return new WaitForSeconds(fTime);

			// Deactivating the object stops its AudioSource; the item then waits in m_queueSounds
			// until SoundDequeue or InitializeSoundItem reactivates it.
			sound.SetActive(false);

            if (null != m_queueSounds)
            {
                m_queueSounds.Enqueue(sound);
            }
		}

		//播放角色被击中的音效
		public void PlayPlayerHurtSound()
		{
			// Uses its own AudioSource, not the pool, and ignores new hits while one is still
			// playing, so rapid hits never stack.
			if(!m_asPlayerHurt.isPlaying)
			{
				// ConstDataID 1 selects m_acCharacterhiteds[0].
				m_asPlayerHurt.clip = m_acCharacterhiteds[SingletonSystem<GameData>.Instance.CurrentRole.ConstDataID -1];
				m_asPlayerHurt.volume = m_SoundVolume;
				m_asPlayerHurt.Play();
			}
		}

		//安卓中的特效背景音
		public AudioSource m_asWindEffect;
		//播放风中特效的背景音效
		public void PlayWindEffectSound()
		{
			// Plays the fast effect once through the pool, then starts the wind source and fades
			// it in.
			PlayFastSound();
			m_asWindEffect.Play();
			m_bIsWindEffectStop = false;
			// Started by name so StopWindEffectSound can stop it with StopCoroutine(string); the
			// fade-in starts from the source's current volume, not from 0.
			StartCoroutine("WindEffect");
		}

		/// <summary>
		/// One coroutine serves both directions, chosen on entry by m_bIsWindEffectStop: fade in to
		/// m_SoundVolume at 1 volume per second, or fade out to 0 and stop. Each loop also rechecks
		/// the flag, so a change of direction ends it early.
		/// </summary>
		IEnumerator WindEffect()
		{
			if(!m_bIsWindEffectStop)
			{
				while(m_asWindEffect.volume < m_SoundVolume && !m_bIsWindEffectStop)
				{
					m_asWindEffect.volume += Time.deltaTime;
					yield return null;
				}
			}
			else
			{
				while(m_asWindEffect.volume > 0 && m_bIsWindEffectStop)
				{
					m_asWindEffect.volume -= Time.deltaTime;
					yield return null;
				}

				m_asWindEffect.Stop();
			}
		}

		//停止风中特效的背景音
		public void StopWindEffectSound()
		{
			// The running fade-in is stopped by name first, and the flag is set before restarting,
			// so the new run takes the fade-out branch.
			StopCoroutine("WindEffect");
			m_bIsWindEffectStop = true;
			StartCoroutine("WindEffect");
		}
		
		//===============================================================================================//
		public void PlayEventHastilityFrieworks()
		{
		   
			// This clip, like the equip and activity-award clips below, is not played during the
			// Start warm-up.
			SoundDequeue(m_eventHastilityFireWorks);
			
		}
		
		public void PlayWearEquipSound()
		{
			SoundDequeue(m_acWearEquip);
		}
		
		public void PlayTakeOffEquipSound()
		{
			SoundDequeue(m_acTakeOffEquip);
		}
		
		public void PlayReceiveActivityAwardsSound()
		{
			SoundDequeue(m_acReceiveActivityAwardsSound);
		}
}
