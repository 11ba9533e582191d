/*
 * Holds the state of one runner: item-point counts, speed, its scene object, the current speed
 * phase and a completion callback. The constructor zeroes the speed and current item points and
 * clears the callback.
 */
using UnityEngine;

public class JoyRunner
{
		public int mCurNumberOfItemPoint = 0;
		public int mNumberOfTarItemPoint = 0;
		public float mSpeed = 0;
		public GameObject mObjJoyRunner = null;
	
		private SpeedType mCurSpeedType;

		public const float MAX_SPEED = 100;
	
		public enum SpeedType : int {
				AddSpeed,
				UniformSpeed,
				DownSpeed,
		}
	
		public JoyRunner ()
		{
				mSpeed = 0;
				mCurNumberOfItemPoint = 0;
				mDelOnRunnerComplete = null;
		}
	
		public delegate void OnRunnerComplete ();
		public OnRunnerComplete mDelOnRunnerComplete = null;

		public SpeedType GetCurSpeedType {
				get {
						return mCurSpeedType;
				}
		
				set {
						mCurSpeedType = value;
				}
		}
}
