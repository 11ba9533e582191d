/*
 * Base rank row: InitRankItem fills the name, rank number and a weekly score, and when rank is
 * true it also sets a crown sprite chosen from the rank number. Subclasses set m_bIsMe before
 * calling it so the name is colored.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

public class RankItem : MonoBehaviour 
{
	public UILabel m_labrankNum;
	public UILabel m_labplayerID;
	public UILabel m_labPlayerScroe;
    public UITexture m_texPLayerTex;
	public UISprite m_Crown;
	public UISprite m_Background;
	public UISprite m_PlayerBackground;
    /// <summary>
    /// Stays false unless a subclass sets it; when true the name turns yellow.
    /// </summary>
    protected bool m_bIsMe = false;//是否是我

	/// <summary>
	/// When true, last week's high score is shown in place of this week's.
	/// </summary>
	public bool m_bIsLastWeekScore = true;

    private string[] crownSpriteNames = { "Texture_CrownGold", "Texture_CrownSilver", "Texture_CrownCopper", "Texture_Water" };

    public void InitRankItem(FriendData friendData, bool rank, int nNum)
	{
        if(m_PlayerBackground != null)
        {
            // The highlight compares with the player's own friend record, independently of
            // m_bIsMe.
            m_PlayerBackground.gameObject.SetActive(friendData.PID == SingletonSystem<GameData>.Instance.SelfFriendData.PID);
        }

        if(m_texPLayerTex != null)
        {
		    m_texPLayerTex.material = MainManage.GetAssetManager().GetRoleIconMaterial(friendData.RoleID);
        }
        m_labplayerID.text = friendData.Name;
        m_labplayerID.color = m_bIsMe ? Color.yellow : Color.white;
        m_labrankNum.text = nNum.ToString();

		if(m_bIsLastWeekScore)
		{
            m_labPlayerScroe.text = friendData.LastWeekHighScore.ToString();
		}
		else
		{
            m_labPlayerScroe.text = friendData.WeeklyHighScore.ToString();
		}

		if(!rank) return;

		if(m_Crown != null)
		{
            // nNum must be 1 or more: 1 to 3 give gold, silver and copper, and 4 or above reuse
            // the last entry.
            if (nNum < crownSpriteNames.Length)
            {
                m_Crown.spriteName = crownSpriteNames[nNum - 1];
            }
            else
            {
                m_Crown.spriteName = crownSpriteNames[crownSpriteNames.Length - 1];
            }
		}
	}
}
