/*
 * Runs the revive countdown shown when the player's run ends. ShowRebirthUI checks the revive
 * limit, shows the cost and starts a texture countdown whose OnPlayEnd callback steps it down to
 * zero. Rebirth pauses the countdown and either asks the server for a revive or, when the cost
 * cannot be met, shows a message or a payment panel. ReliveCallBack handles success, and each
 * failure or dismissed message resumes the countdown from m_nCountDownNumber. If the countdown
 * reaches zero without a revive, or no revives remain, UpPlayerData on the game play UI is called.
 */
using UnityEngine;
using System.Collections;
using Dravalix.MWKShareLib;

public class PlayerRebirth : MonoBehaviour, TextureAnimationCallBack {

    /// <summary>
    /// Indexed by the current countdown number, from 0 up to 5, so it needs at least six materials.
    /// </summary>
    public Material[] m_mtaCountDowns;
    public GameObject m_objRebirth;
    public GameObject m_objDiamond;//显示
    public GameObject m_objCoin;//显示
    public GameObject m_objRMB;
    public UILabel m_labDiamondCount;
    public UILabel m_labRebirthTimes;
    public UILabel m_labRebirthMessage;
    public UITexture m_txCountDown;

    public TextureAnimation m_ta;
    private bool m_bRebirth = false;
    /// <summary>
    /// Starting value copied into m_nCountDownNumber on each ShowRebirthUI, so every countdown
    /// begins at 5.
    /// </summary>
    private int m_nCountDown = 5;
    private int m_nCountDownNumber = 5;

    private GamePlayUI m_gpu;
    private CurrencyType mCurrencyType;
    private int mMoney;
    private bool mIsCanBirth;

    private const int CAN_NOT_REBIRTH_MESSAGE = 23;
    private const int NO_BIND_CAN_NOT_REBIRTH_MESSAGE = 24;

    void Start()
    {
        m_gpu = MainManage.GetGamePlayUI();
    }

    public void ShowRebirthUI()
    {
        PetBattleManage.Instance.RecycleAllPetBullet(PetBattleManage.SetWhosePet.SetAll);
        m_bRebirth = false;
        int rebirthLimit = ConstDataHelp.GetIntValue(ENUM_VARIABLE_INTEGER.ReliveMax);
        m_nCountDownNumber = m_nCountDown;
        // ReliveTimes counts revives already used; with a limit of 3 and 3 used, the else branch
        // ends the run at once.
        if ((int)SingletonSystem<GameData>.Instance.ReliveTimes < rebirthLimit)
        {
            m_objDiamond.SetActive(false);
            m_objCoin.SetActive(false);
            m_objRMB.SetActive(false);
            // The returned flag says whether the cost can be paid now; Rebirth reads it later
            // instead of asking again.
            mIsCanBirth = SingletonSystem<GameData>.Instance.GetCurrentReliveCost(out mCurrencyType, out mMoney);
            // Both icons were hidden above, so a currency other than Gem or Gold leaves only the
            // amount shown.
            if(mCurrencyType == CurrencyType.Gem)           
                m_objDiamond.SetActive(true);          
            else if (mCurrencyType == CurrencyType.Gold)
                m_objCoin.SetActive(true);

            m_labDiamondCount.text = mMoney.ToString();

            m_objRebirth.SetActive(true);
            // Shows revives left, for example a limit of 3 with 1 used displays 2.
            m_labRebirthTimes.text = (rebirthLimit - (int)SingletonSystem<GameData>.Instance.ReliveTimes).ToString();
            m_ta.PlayTextureWithoutTime(this, m_nCountDownNumber);
            MainManage.GetAudioManage().PlayWaterSound();
        }
        else
        {
            GameEnd();
        }
    }

    private void GameEnd()
    {
        m_gpu.UpPlayerData();
    }

    public void OnPlayEnd(int nWhichOne)
    {
        // The callback reports the number just shown, so it is lowered first; 5 becomes 4,
        // material 4 is shown and the animation replays from 4.
        nWhichOne--;
        m_nCountDownNumber = nWhichOne;
        m_txCountDown.material = m_mtaCountDowns[nWhichOne];
        if (nWhichOne > 0)
        {
            m_ta.PlayTextureWithoutTime(this, nWhichOne);
            MainManage.GetAudioManage().PlayWaterSound();
        }
        else if (!m_bRebirth)
        {
            // Guarded by m_bRebirth so a countdown that reaches zero after a successful revive
            // does not end the run.
            StartCoroutine(Zero());
        }
    }

    IEnumerator Zero()
    {
        // Counts frames, not seconds: 0.01 is added per frame, so the panel closes after about ten
        // frames whatever the frame rate.
        float fTime = 0;
        while (fTime < 0.1f)
        {
            fTime += 0.01f;
            yield return null;
        }
        m_objRebirth.SetActive(false);
        m_gpu.UpPlayerData();
    }

    private void Rebirth()
    {
        // Pauses the countdown while the request or message is pending; the failure paths restart
        // it from m_nCountDownNumber.
        m_ta.StopTextureWithoutTime();
        if(mIsCanBirth)
        {
            if (SingletonSystem<GameData>.Instance.BattleFriend != null)
            {
                Singleton<ServerResultManager>.Instance.BattleRelive(ReliveCallBack);
            }
            else
            {
                Singleton<ServerResultManager>.Instance.Relive(ReliveCallBack);
            }
        }
        else
        {         
            // In a battle with a friend a message is shown instead of the payment panel.
            if (SingletonSystem<GameData>.Instance.BattleFriend != null)
            {
                ShowCanNotRebirthMessage(ConstDataHelp.GetSystemText(CAN_NOT_REBIRTH_MESSAGE));
            }
            else
            {
                ShowRebirthPay();
            }
        }
    }


    private void ReliveCallBack(bool bState, object datas)
    {

        if (bState)
        {
            m_bRebirth = true;
            m_objRebirth.SetActive(false);
            // Puts back the first countdown image so the next ShowRebirthUI starts from 5.
            m_txCountDown.material = m_mtaCountDowns[5];
            m_gpu.Rebirth();
            // Counted only after a confirmed revive, so failed requests use up no revive.
            SingletonSystem<GameData>.Instance.ReliveTimes++;
        }
        else
        {
            m_ta.PlayTextureWithoutTime(this, m_nCountDownNumber);
        }
    }

    private void GetAlipayNumber()
    {
        if(SingletonSystem<GameData>.Instance.isBind)
        {
            CHINAMOBILE_STORE_SETTING ItemConstData = ConstDataHelp.Get<CHINAMOBILE_STORE_SETTING>((int)ConstTableID.CHINAMOBILE_STORE_SETTING, 100);
            // Keeps the last three characters of the ID, so an ID of length 10 loses its first 7;
            // an ID shorter than three characters makes Remove throw.
            string ItemId = ItemConstData.s_CHINAMOBIL_ID.Remove(0, ItemConstData.s_CHINAMOBIL_ID.Length - 3);
            PayManager.BuyGood(CmgpayType.Relive, ItemId);
        }
        else
        {
            ShowCanNotRebirthMessage(ConstDataHelp.GetSystemText(NO_BIND_CAN_NOT_REBIRTH_MESSAGE));
        }       
    }

    private void ShowRebirthPay()
    {
        int money = SingletonSystem<GameData>.Instance.GetReliveCash();
        // The panel's confirm action starts the purchase and its other action ends the run.
        m_gpu.m_rebirthPay.Open(
            money,
            GetAlipayNumber,
            GameEnd
        );
    }

    private void ShowCanNotRebirthMessage(string text)
    {
        MainManage.GetMessageBoxManager().AddNewMessage(
        string.Empty,
        text,
        "ok",
        delegate()
        {
            // Runs when the message is dismissed, resuming the countdown that Rebirth paused.
            m_ta.PlayTextureWithoutTime(this, m_nCountDownNumber);
        },
        MessageBoxManager.MessageType.Normal
        );
    }

    private void AlipayResultCallBack(bool isSuccess)
    {
        if (isSuccess)
        {
            // A successful payment takes the same path as a server-confirmed revive, with no data.
            ReliveCallBack(isSuccess, null);
        }
        else
        {
            m_ta.PlayTextureWithoutTime(this, m_nCountDownNumber);

        }
    }
}
