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
	/// Skipped while inactive, because StartCoroutine cannot run on an inactive object.
	/// </summary>
	private void Init3DView(FriendData data)
    {
        if (data == null)
        {
            return;
        }
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
		StartCoroutine(MainManage.GetAssetManager().LoadRolePrefab(data.RoleID, true, CreateRoleModel));
		StartCoroutine(MainManage.GetAssetManager().LoadPetPrefab(data.PetID, CreatePetModel));
	}

	private void CreatePetModel(GameObject prefab)
	{
		// Earlier pet models are always destroyed, so a friend with no pet shows none.
		foreach(GameObject go in m_objPets3D)
		{
			if (go != null)
			{
				Destroy(go);
			}
		}

		// Two pet copies are placed 0.8 apart, at x -0.4 and 0.4, in front of the role at z -5;
		// pet 1 is drawn at 80% size.
		if (mFriendData.PetID > 0)
		{
			m_objPets3D = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				m_objPets3D[i] = Instantiate(prefab) as GameObject;
				m_objPets3D[i].GetComponent<PetBattle>().enabled = false;
				
				var tra = m_objPets3D[i].transform;
				tra.parent = m_tra3DParent;
				tra.localPosition = new Vector3(-0.4f + i * 0.8f, 0f, -5f);
				tra.localScale = new Vector3(0.3f, 0.3f, 1f);
				if (mFriendData.PetID == 1)
				{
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
			Destroy(m_objRole3D);
		}
		
		m_objRole3D = Instantiate(prefab) as GameObject;
		m_objRole3D.transform.parent = m_tra3DParent;
		m_objRole3D.transform.localPosition = new Vector3(0f, 0f, -5f);
	}

    /// <summary>
    /// Only a successful server reply leaves the screen; on failure the profile stays open.
    /// </summary>
    private void ClickDeleteFriend(GameObject go)
    {
        Singleton<ServerResultManager>.Instance.DeleteFriend(mFriendData.PID, (state, datas)=>
        {
            if (state)
            {
                ChangeUIInterfaceBack();
            }
        });
    }
}
