/*
 * A page indicator dot that starts lit if it is the head dot and unlit otherwise; lit and unlit
 * are two sprite names.
 */
using UnityEngine;

public class PageDot : MonoBehaviour {
	public UISprite mSpDot;
	public bool mIsHead;

	#region PublicMethod
	public void LightUpDot()
	{
		if (mSpDot != null)
		{
			mSpDot.spriteName = "PageDot01";
		}
	}

	public void PutOutDot()
	{
		if (mSpDot != null)
		{
			mSpDot.spriteName = "PageDot00";
		}
	}
	#endregion PublicMethod

	private void Start()
	{
		if (mIsHead)
		{
			LightUpDot();
		}
		else
		{
			PutOutDot();
		}
	}
}
