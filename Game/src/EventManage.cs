/*
 * Static entry points that start two timed events from Resources prefabs. The duck event hands its
 * settings to the GoldDuckCome component's OutInitialize. The rods event first stops friend and
 * player firing and raises a static flag. It then parents its prefab under the m_sm transform and
 * sets the prefab's speed and level fields.
 */
using UnityEngine;
using Define.GoldDuck;

// 事件管理類

public class EventManage {
	public static bool mLoadHastilyRodsEvent = false;		// 判斷是否生成匆忙抓捕事件
		
  
	// 讀取黃金鴨事件
	public static void LoadGoldDuckEvent(long duckLife,float duckSpeed,float duckCircleSpeed,int sceneLeave,int deadGetScore)
	{
		GameObject objGoldDuckEvent = Object.Instantiate(Resources.Load("GoldDuckEvent")) 
				as GameObject;
		// The prefab root must carry GoldDuckCome; otherwise GetComponent returns null and the
		// next call throws.
		GoldDuckCome comeGoldDuck = objGoldDuckEvent.GetComponent<GoldDuckCome>();
        comeGoldDuck.OutInitialize(duckLife,duckSpeed,duckCircleSpeed,sceneLeave,deadGetScore);
	}
	
	// 讀取匆忙抓捕事件
	public static void LoadHastilyRodsEvent(float eventEachAddSpeed,int sceneLeave)
	{
        if (MainManage.IsBattleFriendExsit)
        {
            MainManage.battleFriendAI.StopFire();
        }
        if (MainManage.GetPlayerAI() != null)
        {
            MainManage.GetPlayerAI().StopFire();
        }

		// The flag is raised before the event prefab exists, so code that checks it sees the event
		// as started from this point.
		mLoadHastilyRodsEvent = true;
		GameObject objHastilyRodsEvent = Object.Instantiate(Resources.Load("HastilyRodsEvent")) 
				as GameObject;
		objHastilyRodsEvent.transform.parent = MainManage.GetGamePlayUI().m_sm.transform;
		HastilyRodsManage HastilyRods = objHastilyRodsEvent.GetComponent<HastilyRodsManage>();	
		HastilyRods.maddSpeed = eventEachAddSpeed;
		HastilyRods.mSceneLeave = sceneLeave;
	}
}
