/*
 * Shows a profile screen for a FriendData, either a friend or the player, with stats, bonuses,
 * weekly crowns, scores and a 3D view of the role and pets. InitPlayerInformation fills the labels
 * and keeps the data. UpdateUI then loads the role and pet prefabs through coroutines, and their
 * callbacks replace any models left from an earlier view. The delete button asks the server to
 * remove the friend and goes back on success.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

public class UIPlayerInformation : UIBasic 
{
    public UITexture iconTexture;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UISlider expSlider;

    public UILabel goldCrownLabel;
    public UILabel silverCrownLabel;
    public UILabel copperCrownLabel;

    public UILabel levelScoreAddLabel;
    public UILabel levelExpMoneyAddLabel;
    public UILabel roleAddLabel;
    public UILabel petAddLabel;

    public UILabel rankLabel;
    public UILabel weekSingleScoreLabel;
    public UILabel weekDoubleScoreLabel;
    public UILabel historySingleScoreLabel;
    public UILabel historyDoubleScoreLabel;
    public UILabel fightingRoundSingleLabel;
    public UILabel fightingRoundDoubleLabel;

    public UIButton deleteFriendButton;

	public Transform m_tra3DParent;
	private GameObject m_objRole3D;
	private GameObject[] m_objPets3D = new GameObject[2];

	private FriendData mFriendData;

	void Awake()
    {
        // The handler is hooked once here rather than each time the screen opens.
        UIEventListener.Get(deleteFriendButton.gameObject).onClick += ClickDeleteFriend;
    }


	protected override void ChangeUIInterfaceBack()
    {
		base.ChangeUIInterfaceBack();
		NGUITools.SetActive(UIManage.m_UIManageInstance.m_UIMainGame.nameGrayObject, false);
	}
	
	protected override void ChangeUIInterfaceNext()
    {
		base.ChangeUIInterfaceNext();
	}

    public override void UpdateUI()
    {
        base.UpdateUI();
		Init3DView(mFriendData);
    }

	/// <summary>
	/// Fills the profile of data (a friend or the player) before the screen opens; rank is its
	/// 1-based weekly rank, 0 when unranked. The 3D models follow in UpdateUI, at once only when
	/// updateNow is set (the callers open the screen right after, which runs UpdateUI).
	/// </summary>
	public void InitPlayerInformation(FriendData data, int rank, bool updateNow)
	{
		mFriendData = data;
		iconTexture.material = MainManage.GetAssetManager().GetRoleIconMaterial(data.RoleID);
		nameLabel.text = data.Name;
		levelLabel.text = "LV." + data.Level;
		PLAYER_LV level = ConstDataHelp.Get<PLAYER_LV>((int)ConstTableID.PLAYER_LV, (int)data.Level);
		// Progress is EXP over the level's n_EXP, e.g. 150 / 600 = 0.25. A missing level row or a
		// zero n_EXP shows a full bar instead of dividing.
		expSlider.sliderValue = level != null && level.n_EXP > 0 ? (float)data.EXP / level.n_EXP : 1;
		levelScoreAddLabel.text = level != null ? level.f_SCORE_ADD + "%" : string.Empty;
		levelExpMoneyAddLabel.text = level != null ? level.f_STAR_ADD + "%" : string.Empty;
		ROLE_SETTING role = ConstDataHelp.Get<ROLE_SETTING>((int)ConstTableID.ROLE_SETTING, data.RoleID);
		roleAddLabel.text = role != null ? ConstDataHelp.GetUIText(role.n_FEATURE) : string.Empty;
		PET_SETTING pet = ConstDataHelp.Get<PET_SETTING>((int)ConstTableID.PET_SETTING, data.PetID);
		petAddLabel.text = pet != null ? ConstDataHelp.GetUIText(pet.n_FEATURE) : string.Empty;

		goldCrownLabel.text = data.WeeklyRank_1.ToString();
		silverCrownLabel.text = data.WeeklyRank_2.ToString();
		copperCrownLabel.text = data.WeeklyRank_3.ToString();
		rankLabel.text = rank > 0 ? rank.ToString() : "-";
		weekSingleScoreLabel.text = data.WeeklyHighScore.ToString();
		weekDoubleScoreLabel.text = data.BattleWeeklyHighScore.ToString();
		historySingleScoreLabel.text = data.HighestScore.ToString();
		historyDoubleScoreLabel.text = data.BattleHighestScore.ToString();
		fightingRoundSingleLabel.text = data.TotalBattleCount.ToString();
		fightingRoundDoubleLabel.text = data.BattleTotalBattleCount.ToString();
		// Only a friend can be deleted, not the player's own profile.
		deleteFriendButton.gameObject.SetActive(data.PID != SingletonSystem<GameData>.Instance.SelfFriendData.PID);
		if (updateNow)
			UpdateUI();
	}

	private void Init3DView(FriendData data)
    {
        if (data == null)
        {
            return;
        }
        // Coroutines cannot start on an inactive GameObject, so nothing loads while the screen is
        // hidden.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
		// Each prefab loads in its own coroutine, and its callback builds the models when that
		// load finishes.
		StartCoroutine(MainManage.GetAssetManager().LoadRolePrefab(data.RoleID, true, CreateRoleModel));
		StartCoroutine(MainManage.GetAssetManager().LoadPetPrefab(data.PetID, CreatePetModel));
	}

	private void CreatePetModel(GameObject prefab)
	{
		// Old pets are removed first so that repeated views do not stack models. A PetID of 0 or
		// less leaves no pet shown.
		foreach(GameObject go in m_objPets3D)
		{
			if (go != null)
			{
				Destroy(go);
			}
		}

		if (mFriendData.PetID > 0)
		{
			m_objPets3D = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				m_objPets3D[i] = Instantiate(prefab) as GameObject;
				// The display copy has its PetBattle component disabled.
				m_objPets3D[i].GetComponent<PetBattle>().enabled = false;
				
				var tra = m_objPets3D[i].transform;
				tra.parent = m_tra3DParent;
				// The two copies sit side by side: i = 0 at x -0.4 and i = 1 at x 0.4, both at
				// local z -5.
				tra.localPosition = new Vector3(-0.4f + i * 0.8f, 0f, -5f);
				tra.localScale = new Vector3(0.3f, 0.3f, 1f);
				if (mFriendData.PetID == 1)
				{
					// Pet 1 ends at a scale of 0.24 × 0.24 instead of 0.3 × 0.3.
					tra.localScale *= 0.8f;
				}
			}
		}
	}

	private void CreateRoleModel(GameObject prefab)
	{
		Debug.LogWarning("CreateRoleModel");
		if (m_objRole3D != null)
		{
			// Replaces any role model left from an earlier view.
			Destroy(m_objRole3D);
		}
		
		m_objRole3D = Instantiate(prefab) as GameObject;
		m_objRole3D.transform.parent = m_tra3DParent;
		m_objRole3D.transform.localPosition = new Vector3(0f, 0f, -5f);
	}

    private void ClickDeleteFriend(GameObject go)
    {
        // The screen goes back only when the server reports success. On failure it stays open.
        Singleton<ServerResultManager>.Instance.DeleteFriend(mFriendData.PID, (state, datas)=>
        {
            if (state)
            {
                ChangeUIInterfaceBack();
            }
        });
    }
}
