/*
 * Each pet object carries a PetBattle component that keeps moving the pet back to its nest point
 * and, every frame, asks a battle manager to fire. PetBasicMessage is built once per pet. It
 * instantiates the pet prefab, picks the burst size and bullet spacing from the pet's data id,
 * loads the level-based attack value and cooldown, and links itself into the prefab's PetBattle
 * component. PetBattle.Start then creates the DefinePetBattleManage, so the message must already
 * be assigned by then. The manager fires bursts only while the battle flag is set, and reuses
 * bullets through a queue that each bullet rejoins through a callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Define.Pet;


[System.Serializable]
public class PetBattle : MonoBehaviour
{
	#region Data
	#region Public Member
	public Material 	mPetMaterial;
	public Transform 	mTraShootPt;
	public GameObject 	mPreBullet;
	public Animation  mAnimIdle;
	#endregion
	
	#region Private Member
	/// <summary>
	/// One constant is used three ways: as the interval between follow checks in seconds, as the
	/// tween duration, and as the distance in world units below which the pet counts as already at
	/// its nest.
	/// </summary>
	private const float FOLLOW_NEST_DELAY = 0.2f;
	private float 						mCurFollowNestTime 	   = 0.0f;
	private Define.Pet.PetBasicMessage	mPetBasicMessage 	   = null;
	#endregion
	#endregion
	
	#region Interface
	
	public PetBasicMessage GetPetBasicMessage
	{
		get
		{
			return mPetBasicMessage;
		}
		set
		{
			mPetBasicMessage = value;
		}
	}
	#endregion
	
	void Start()
	{
		// Start needs GetPetBasicMessage to be set already; the PetBasicMessage constructor does
		// this right after it instantiates the prefab.
		mPetBasicMessage.mDefinePetBattleManage = new DefinePetBattleManage();
		
		// The Animation must contain a clip named "Idle", which loops at 1.5x speed.
		mAnimIdle["Idle"].speed = 1.5f;
		mAnimIdle["Idle"].wrapMode = WrapMode.Loop;
		mAnimIdle.Play();
	}
	
	void Update()
	{
		ToFollowNest();	
		
		ShootBullet();
	}
	
	#region Function
	private void ToFollowNest()
	{
		// This throttle means a new tween is started at most once every 0.2 s, even though Update
		// runs every frame.
		if (Time.time - mCurFollowNestTime > FOLLOW_NEST_DELAY)
		{
			mCurFollowNestTime = Time.time;
			if (Vector3.Distance(mPetBasicMessage.GetV3PetWorldPos,mPetBasicMessage.GetV3NestLocation) < FOLLOW_NEST_DELAY)
			{
				return;
			}
			
			List<Vector3> _pathNodes = new List<Vector3>();
			// The path runs through the midpoint to the nest over 0.2 s at linear speed. For
			// example, a pet at (0,0,0) with its nest at (2,4,0) passes (1,2,0). Each read of
			// GetV3NestLocation looks up the nest point again.
			Vector3 v3F = (mPetBasicMessage.GetV3PetWorldPos + mPetBasicMessage.GetV3NestLocation) * 0.5f;
			_pathNodes.Add(v3F);
			_pathNodes.Add(mPetBasicMessage.GetV3NestLocation);
			iTween.MoveTo(mPetBasicMessage.GetObjPetCache,
							       			iTween.Hash("path",_pathNodes.ToArray(),
							       						"time",FOLLOW_NEST_DELAY,
							       						"easetype",iTween.EaseType.linear
							       						));
		}
	}
	
	private void ShootBullet()
	{
		// This is called every frame; ToBattle applies the battle flag and all the firing timers
		// itself.
		mPetBasicMessage.mDefinePetBattleManage.ToBattle(mPetBasicMessage,mTraShootPt.position,mPreBullet);
	}
	#endregion
}



namespace Define.Pet
{
	/// <summary>
	/// A plain holder for a skill's trigger delay, last trigger time and id; it contains no logic.
	/// </summary>
	public class PetSpecialSkill
	{
		private float mCurSkillTriggerDelay = 0.0f; 
		public float mLastSkillTriggerTime = 0.0f;
		private short mSpecialSkillId = 0;
		public PetSpecialSkill()
		{
		}
		
		public float GetCurSkillTriggerDelay
		{
			get
			{
				return mCurSkillTriggerDelay;
			}
			set
			{
				mCurSkillTriggerDelay = value;
			}
		}
		public short GetSpecialSkillId
		{
			set
			{
				mSpecialSkillId = value;
			}
			get
			{
				return mSpecialSkillId;
			}
		}
	}
	
	
	public class PetBasicMessage
	{
		private const string PET_LANG_PATH 			= "Pet/Pet_BLang";
		private const string PET_HEMA_PATH 			= "Pet/Pet_HMa";
		private const string PET_XIONG_PATH			= "Pet/Pet_KLa";
		private const string PET_QIE_PATH 			= "Pet/Pet_Qe";
		private const string PET_SONGSHU_PATH 		= "Pet/Pet_Ssu";
		private const string PET_SHIZI_PATH 		= "Pet/Pet_Szi";
		private const string PET_XIAOMAO_PATH 		= "Pet/Pet_Xmao";
		private const string PET_FEIXIANG_PATH 		= "Pet/Pet_XXiang";
		private const string PET_YANG_PATH 			= "Pet/Pet_XYang";
		private const string PET_FEIMA_PATH 		= "Pet/Pet_DJS";
		
		private int			mPetLv 					= 0;
		private int			mPetAttackValue 		= 0;
		private float		mPetAttackDelay 		= 0;
		private float		mPetLastAttackTime 		= 0;
		private GameObject	mObjPetCache 			= null;
		private Transform	mTraPetCache 			= null;
		private bool		mBattleOrRest 			= false;
		private Vector3		mV3NestLocation 		= new Vector3();
		private Vector3		mV3PetWorldPos			= new Vector3();
		private Material    mPetMat					= null;
		private short		mPetID					= 0;
		private short		mPetNum 				= 0;
		/// <summary>
		/// mShootCountOnce is the number of bullets in one burst. mCurShootBulletNum counts the
		/// bullets left in the current burst, and ToBattle decrements and refills it.
		/// </summary>
		private short		mShootCountOnce			= 1;
		public short		mCurShootBulletNum		= 0;
		/// <summary>
		/// This is the minimum gap between bullets inside a burst. At 0, a burst fires one bullet
		/// per call on any frame where time has advanced.
		/// </summary>
		private float 		mShootOnceDelay 		= 0;
		public float 		mCurShootOnceTime 		= 0;
		
		public DefinePetBattleManage mDefinePetBattleManage = null;
		private bool		mIsFriendPet 			= false;
		
		public PetBasicMessage(PetData _petdata,Transform parent,Vector3 petPos,short petId,bool friendPet)
		{
			GameObject petGameObj = null;
			
			mShootCountOnce = 1;
			
			mShootOnceDelay = 0.0f;
			petGameObj = (GameObject)Object.Instantiate(MainManage.GetAssetManager().GetPetPrefab(_petdata.ConstDataID));
			
			// Ids 4 and 10 fire 3 bullets with no gap. Id 5 fires 60 bullets 0.05 s apart, about 3
			// s in all. Id 7 fires 3 bullets 0.25 s apart. Every other id fires a single bullet.
			switch(_petdata.ConstDataID)
			{
				case 1:
				{
					break;	
				}
				case 2:
				{
					break;	
				}
				case 3:
				{
					break;	
				}
				case 4:
				{
					mShootCountOnce = 3;
					break;	
				}
				case 5:
				{
					mShootCountOnce = 60;
					mShootOnceDelay = 0.05f;
					break;	
				}
				case 6:
				{
					break;	
				}
				case 7:
				{
					mShootCountOnce = 3;
					mShootOnceDelay = 0.25f;
					break;	
				}
				case 8:
				{
					break;	
				}
				case 9:
				{
					break;	
				}
				case 10:
				{
					mShootCountOnce = 3;
					break;	
				}
				default:
				break;
			}
			// The pet starts with a full burst ready, so its first attack fires as soon as the
			// cooldown check passes.
			mCurShootBulletNum = mShootCountOnce;
			
			mPetNum 		= (short)_petdata.ConstDataID;
			mPetLv 			= _petdata.Level;
			int _globalID   = 0;
			// The global id output is read into a local and not used.
			ConstDataHelp.GetPetLVData(_petdata.ConstDataID,mPetLv,out _globalID,out mPetAttackValue,out mPetAttackDelay);
			
			mTraPetCache 	= petGameObj.transform;
			mTraPetCache.parent = parent;
			mObjPetCache 	= petGameObj;
			mTraPetCache.position = petPos;
			// This spawn position is only the starting value; GetV3NestLocation overwrites it on
			// every read.
			mV3NestLocation 	  = petPos;
			mPetID				  = petId;
			mBattleOrRest		  = false;
			
			PetBattle _petBattle = petGameObj.GetComponent<PetBattle>();
			if (_petBattle == null)
			{
				_petBattle = petGameObj.AddComponent<PetBattle>();
			}
			// This links the component back to this message, which PetBattle.Start and Update
			// depend on.
			_petBattle.GetPetBasicMessage = this;
			mPetMat = _petBattle.mPetMaterial;
			
			mIsFriendPet = friendPet;
		}
		
		
		public int GetPetLv
		{
			get
			{
				return mPetLv;
			}
		}
		
		public int GetPetAttackValue
		{
			get
			{
				return mPetAttackValue;
			}
		}
		
		public float GetPetAttackDelay
		{
			get
			{
				return mPetAttackDelay;
			}
		}
		
		public float GetPetLastAttackTime
		{
			get
			{
				return mPetLastAttackTime;
			}
			set
			{
				mPetLastAttackTime = value;
			}
		}
		
		public GameObject GetObjPetCache
		{
			get
			{
				return mObjPetCache;
			}
		}
		
		public Transform GetTraPetCache
		{
			get
			{
				return mTraPetCache;
			}
		}
		
		public bool SetBattleOrRest
		{
			get
			{
				return mBattleOrRest;
			}
			set
			{
				mBattleOrRest = value;
			}
		}
		
		public Vector3 GetV3NestLocation
		{
			get{
				// Even pet ids use nest point 0 and odd ids use point 1. For example, petId 3
				// gives index 1.
				int index = 0;
				if (mPetID % 2 == 0)
				{
					index = 0;
				}
				else
				{
					index = 1;
				}
				// The player's own pets anchor to the player AI's points; friend pets anchor to
				// battleFriendAI's points.
				if (!mIsFriendPet)
				{
					mV3NestLocation = MainManage.GetPlayerAI().m_traPetPonit[index].position;
				}
				else
				{
					mV3NestLocation = MainManage.battleFriendAI.m_traPetPonit[index].position;
				}
				
				return mV3NestLocation;
			}
		}
		
		public Vector3 GetV3PetWorldPos
		{
			get{
				// If there is no transform, the position falls back to the origin.
				if (mTraPetCache != null)
				{
					return mTraPetCache.position;
				}
				else
					return Vector3.zero;
			}
		}
		
		public Material GetPetMat
		{
			get{
				return mPetMat;
			}
		}
		
		public short GetPetId
		{
			get{
				return mPetID;
			}
		}
		
		public short GetPetNum
		{
			get{
				return mPetNum;
			}
		}
		public short GetShootCountOnce
		{
			get{
				return mShootCountOnce;
			}
		}
		public float GetShootOnceDelay
		{
			get{
				return mShootOnceDelay;
			}
		}
		
		public bool GetIsFeirndPet
		{
			get{
				return mIsFriendPet;
			}
		}
	}
	
	
	public class DefinePetBattleManage
	{
		/// <summary>
		/// mQueuePetBullet holds idle bullets ready for reuse. mQueuePetAllBullet records every
		/// bullet this manager has instantiated.
		/// </summary>
		public Queue<PetBullet> mQueuePetBullet		 = new Queue<PetBullet>();
		public Queue<PetBullet> mQueuePetAllBullet 	 = new Queue<PetBullet>();

		public DefinePetBattleManage()
		{
		}
		
		public void ToBattle(PetBasicMessage _petBasicMessage,Vector3 bulletInitPos,GameObject preBullet)
		{
			if (!_petBasicMessage.SetBattleOrRest)
			{
				return;
			}
			
			// Firing waits until the attack delay has passed since the last burst ended. After
			// that, each call fires at most one bullet, spaced by more than GetShootOnceDelay.
			// When the count reaches 0, the next call refills it and stamps the time, which starts
			// the cooldown again. For example, id 7 fires three shots 0.25 s apart and then waits
			// the attack delay.
			if (Time.time - _petBasicMessage.GetPetLastAttackTime > _petBasicMessage.GetPetAttackDelay)
			{
				if (_petBasicMessage.mCurShootBulletNum > 0 )
				{
					if (Time.time - _petBasicMessage.mCurShootOnceTime > _petBasicMessage.GetShootOnceDelay)
					{
						_petBasicMessage.mCurShootOnceTime = Time.time;
						_petBasicMessage.mCurShootBulletNum --;
						// The spawn position is flattened onto the z = 0 plane.
						bulletInitPos.z = 0.0f;
						
						BulletDequeue(_petBasicMessage,bulletInitPos,preBullet);
					}
				}
				else
				{
					_petBasicMessage.mCurShootBulletNum = _petBasicMessage.GetShootCountOnce;
					_petBasicMessage.GetPetLastAttackTime = Time.time;
				}
			}
		}
		
		private void BulletDequeue(PetBasicMessage _petBasicMessage,Vector3 bulletInitPos,GameObject preBullet)
		{
			PetBullet petBullet = null;
			Vector3 shootDir = Vector3.up;
			// The counter has already been decremented here, so for a 3-bullet burst the first
			// shot sees 2 and tilts right, the second sees 1 and tilts left, and the third sees 0
			// and flies straight up.
			if (_petBasicMessage.GetPetNum == 4 || _petBasicMessage.GetPetNum == 10)
			{
				if (_petBasicMessage.mCurShootBulletNum == _petBasicMessage.GetShootCountOnce - 1)
				{
					shootDir = new Vector3(0.4f,1.0f,0.0f);
				}
				else if (_petBasicMessage.mCurShootBulletNum == _petBasicMessage.GetShootCountOnce - 2)
				{
					shootDir = new Vector3(-0.4f,1.0f,0.0f);
				}	
			}
			// A reused bullet gets a new position, message and rotation for this shot.
			if (mQueuePetBullet.Count > 0)
			{
				petBullet = mQueuePetBullet.Dequeue();
				petBullet.GetTraBulletCache.position = bulletInitPos;
				petBullet.GetPetBulletMessage = new PetBulletMessage(){
																	  mBulletId = _petBasicMessage.GetPetNum,
																	  mDamage   = _petBasicMessage.GetPetAttackValue,
																	  mShootDir = shootDir
																	 };
				// This rotation turns the bullet's local up axis toward shootDir.
				petBullet.GetTraBulletCache.rotation = Quaternion.FromToRotation(Vector3.up,shootDir);
				NGUITools.SetActive(petBullet.GetObjCache,true);			
			}
			else
			{
				GameObject _objCache    = (GameObject)Object.Instantiate(preBullet);
				// New bullets are parented to the pet's parent rather than the pet, so they do not
				// move along with it.
				_objCache.transform.parent   = _petBasicMessage.GetTraPetCache.parent;
				_objCache.transform.position = bulletInitPos;
				petBullet = _objCache.GetComponent<PetBullet>();
				petBullet.GetPetBulletMessage = new PetBulletMessage(){
																	  mBulletId = _petBasicMessage.GetPetNum,
																	  mDamage   = _petBasicMessage.GetPetAttackValue,
																	  mShootDir = shootDir
																	 };
				// The subscription lets a bullet hand itself back to the idle queue through
				// EnqueueBullet when it recycles.
				petBullet.mDelRecyclePetBullet += EnqueueBullet;
				petBullet.GetTraBulletCache.rotation = Quaternion.FromToRotation(Vector3.up,shootDir);
				mQueuePetAllBullet.Enqueue(petBullet);
			}
			
			// A bullet that does not report itself active is initialised; one that does is hidden
			// instead.
			if (!petBullet.GetBulletActiveState)
			{
				petBullet.InitliazeBullet();
			}
			else
			{
				NGUITools.SetActive(petBullet.GetObjCache,false);
			}
		}
		
		/// <summary>
		/// This is the bullet's recycle callback: the bullet is hidden and becomes available to the
		/// next BulletDequeue.
		/// </summary>
		private void EnqueueBullet(PetBullet bullet)
		{
			NGUITools.SetActive(bullet.GetObjCache,false);
			mQueuePetBullet.Enqueue(bullet);
		}
	}
	
	/// <summary>
	/// Each shot carries the pet number as the bullet id, the pet's attack value as damage, and the
	/// chosen direction.
	/// </summary>
	public class PetBulletMessage
	{
		public int 		mDamage;
		public short 	mBulletId;
		public Vector3  mShootDir;
	}
}
