/*
 * Keeps an estimate of server time. After SetServerTime stores a server timestamp, each Update
 * advances it by the real time elapsed since the previous step.
 */
using System;
using UnityEngine;

public class ServerTimeSystem : Singleton<ServerTimeSystem>
{
	float mServerSeconds = 0.0f;
	float mLastRealTime = 0.0f;
	DateTime mServerDateTime;
	bool mIsUpdateServerTime = false;

	public DateTime ServerTime{
		get
		{
			return mServerDateTime;
		}
	}

	public void SetServerTime(DateTime serverNow){
		mIsUpdateServerTime = true;
		mLastRealTime = Time.realtimeSinceStartup;
		mServerDateTime = serverNow;
	}

	void Update(){
		if(mIsUpdateServerTime){
			float currentRealTime = Time.realtimeSinceStartup;
			// Unscaled real time is used, so game time scaling does not skew the clock.
			mServerSeconds += (currentRealTime-mLastRealTime);
			mServerDateTime = mServerDateTime.AddSeconds(currentRealTime-mLastRealTime);
			mLastRealTime=currentRealTime;
		}
	}
}
