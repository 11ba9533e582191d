/*
 * A page dot: setting isChecked shows or hides its check sprite. The initial true value is not
 * applied to the sprite.
 */
using UnityEngine;

public class UIDotItem : MonoBehaviour
{
	public	UISprite	checkSprite;
	
	
	private bool		mIsChecked = true;
	
	public bool isChecked
	{
		get
		{
			return mIsChecked;
		}
		set
		{
			mIsChecked = value;
			checkSprite.gameObject.SetActive(mIsChecked);
		}
	}
}
