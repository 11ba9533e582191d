/*
 * Row for a ranking-change display: InitializeData stores the friend and rank, and picks one of
 * three inspector-set background sprites by whether the entry moved up, moved down or stayed. It
 * then fills the rank, weekly score, name and role icon.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

public class RankMoveUpItem : MonoBehaviour
{		
	public UILabel rankNumLab;
	public UILabel scoreLab;
	public UILabel nameLab;
	public UITexture iconTex;

	public UISprite backgroundSprite;
	public string upSpriteName;
	public string downSpriteName;
	public string normalSpriteName;

    public enum MoveType
    {
        Up,Normal, Down
    }

    /// <summary>
    /// Public so callers can read back the bound friend and rank after InitializeData.
    /// </summary>
    public FriendData data;
    public int rankIndex;
	private Transform mCacheTransfrom;
	/// <summary>
	/// Caches transform on first access.
	/// </summary>
	public Transform cacheTransform
	{
		get
		{
			if(mCacheTransfrom == null)
			{
				mCacheTransfrom = transform;
			}
			return mCacheTransfrom;
		}
	}

	public void InitializeData(MoveType moveType, FriendData friendData, int rankIndex)
	{
        this.rankIndex = rankIndex;
        data = friendData;
		if(moveType == MoveType.Up)
		{
			backgroundSprite.spriteName = upSpriteName;
		}
		else if(moveType == MoveType.Down)
		{
			backgroundSprite.spriteName = downSpriteName;
		}
		else
		{
			backgroundSprite.spriteName = normalSpriteName;
		}
		
        // Shown as passed, with no offset applied.
        rankNumLab.text = rankIndex.ToString();
        scoreLab.text = friendData.WeeklyHighScore.ToString();
        nameLab.text = friendData.Name;
        Debug.Log(friendData.Name + "; " + friendData.RoleID);
		iconTex.material = MainManage.GetAssetManager().GetRoleIconMaterial(friendData.RoleID);
	}
}
