/*
 * Shows the first-purchase reward popup. Open picks the before-purchase or after-purchase content
 * from the gems already bought, then scales the main group up. Claiming the gift locks the button,
 * asks the server for the reward, updates the player's gems and first-pay value, and plays a panel
 * animation that ends in Close. Every exit calls Hide to reset the view and hide the close button,
 * and then deactivates the window after the shrink tween.
 */
using UnityEngine;
using System.Collections;
using Dravalix.MWKShareLib;

public class UIFirstPay : UIList 
{	
    /// <summary>
    /// Shared length of the open and close scale tweens, also used as the delay before the window
    /// is deactivated.
    /// </summary>
    public const float OPEN_UI_SECONDS = 0.15f;

    [SerializeField]
    public GameObject mainContentGroup = null;
    //Panel 1
    public GameObject m_objContentOne = null;

    //Panel 2
    public GameObject m_objContentTwo = null;
    public GameObject m_objGetRewardsButton = null;
    public GameObject[] m_objPanels = null;
    public GameObject[] m_objGiftEffect = null;
    public UILabel m_labGemCount = null;

    // UI
    public UIButton backButton = null;
	private GameObject m_objCahce = null;
    private GameObject m_objCloseButton = null;

	public void Awake()
    {
        // add onclick listener
        UIEventListener.Get (backButton.gameObject).onClick += ClickBackButton;
        // The gift button takes the first-pay gift; the OK button goes to the shop to pay.
        UIEventListener.Get (m_objGetRewardsButton).onClick += (go) => GetGift();
		
		//Cache
		m_objCahce = gameObject;
        m_objCloseButton = backButton.gameObject;
	}
    public void Open(object param)
    {
        UpdateUI();
        m_objCahce.SetActive (true);
        m_objCloseButton.SetActive(true);

        if(SingletonSystem<GameData>.Instance.ExtraData.FirstPayCashBuyGem > 0)
        {
            // Shows double the gems bought in the first purchase; e.g. 60 gems bought shows 120.
            m_labGemCount.text = (2 * SingletonSystem<GameData>.Instance.ExtraData.FirstPayCashBuyGem).ToString();
            m_objContentOne.SetActive(false);
            m_objContentTwo.SetActive(true);
            for(int i = 0; i < m_objGiftEffect.Length; i++)
                m_objGiftEffect[i].SetActive(true);
        }
        else
        {
            m_objContentOne.SetActive(true);
            m_objContentTwo.SetActive(false);
            for(int i = 0; i < m_objGiftEffect.Length; i++)
                m_objGiftEffect[i].SetActive(false);
        }

        // Starting from zero scale lets the tween grow the content to full size.
        mainContentGroup.transform.localScale = Vector3.zero;
        TweenScale.Begin(mainContentGroup, OPEN_UI_SECONDS, Vector3.one); 
    }
    
    public void Close()
    {
        this.Hide();
        TweenScale.Begin(mainContentGroup, OPEN_UI_SECONDS, Vector3.zero);    
        // Deactivation waits for the tween so the shrink animation is visible.
        StartWaitForCall(OPEN_UI_SECONDS, ()=>
        {
            m_objCahce.SetActive (false);
        });
    }

    protected override void ChangeUIInterfaceNext()
    {
        // The Next action leads to the gem shop instead of simply closing.
        GoToPay();
    }

    private void GoToPay()
    {
        this.Hide();
        TweenScale.Begin(mainContentGroup, OPEN_UI_SECONDS, Vector3.zero);    
        StartWaitForCall(OPEN_UI_SECONDS, ()=>
        {
            m_objCahce.SetActive (false);
            UIManage.m_UIManageInstance.ShowBuyDiamond();
        });
    }

    private void GetGift()
    {
        // The close button and the gift button's collider are disabled before the request, so
        // neither can be pressed while it runs; the greyed colours show the button is locked.
        m_objCloseButton.SetActive(false);
        m_objGetRewardsButton.collider.enabled = false;
        m_objGetRewardsButton.GetComponentInChildren<UILabel>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        m_objGetRewardsButton.GetComponentInChildren<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        m_objGiftEffect[0].SetActive(false);
        Singleton<ServerResultManager>.Instance.GetFirstPayRewards((bool state, object data)=>
        {
            if(state)
            {
                ReceviedFirstPayRewardResult result = data as ReceviedFirstPayRewardResult;
                // The gem count comes from the server reply, and invoking OnValueChanged lets
                // subscribed views refresh.
                SingletonSystem<GameData>.Instance.ActorData.Gem = result.ActorGem;
                SingletonSystem<GameData>.Instance.OnValueChanged.Invoke();

                SingletonSystem<GameData>.Instance.ExtraData.FirstPayCash = 2;

                UIManage.m_UIManageInstance.m_UIMainGame.UpdateUI();

                StartCoroutine(GetEffect());
            }
        });
    }

    IEnumerator GetEffect()
    {
        Vector3 position = Vector3.zero;
        // Indexes m_objGiftEffect with the same i, so that array needs at least as many entries as
        // m_objPanels. Each panel fades out and rises 100 units over 0.5 s, one after another;
        // three panels take 1.5 s before Close runs.
        for (int i = 0; i < m_objPanels.Length; i++)
        {
            m_objGiftEffect[i].SetActive(false);
            MainManage.GetAudioManage().PlayOpenChestSound();
            position = m_objPanels[i].transform.localPosition;
            position.y += 100;

            TweenAlpha.Begin(m_objPanels[i], 0.5f, 0);
            TweenPosition.Begin(m_objPanels[i], 0.5f, position);
            yield return new WaitForSeconds (0.5f);
        }

         Close();
    }

    public void CloseWithoutScale()
    {
        // Deactivates at once, without the shrink tween.
        this.Hide();
        m_objCahce.SetActive(false);        
    }
    
    private void ClickBackButton(GameObject go)
    {
        Close ();
    }

    private void Hide()
    {
        this.ResetUI();
        m_objCloseButton.SetActive(false);

        for(int i = 0; i < m_objGiftEffect.Length; i++)
            m_objGiftEffect[i].SetActive(false);
    }
}
