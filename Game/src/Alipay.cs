/*
 * Turns payment result strings into outcomes. AlipayCallBack parses an Alipay result, and
 * CmgpayCallBack parses a "|"-separated mobile-payment result. On success each one asks
 * ServerResultManager for fresh actor data and sends AlipayResultCallBack(true) up the object
 * hierarchy. On failure each looks up an error text by m_nPayFailNum, shows a message box, and
 * sends AlipayResultCallBack(false) only after the player closes it.
 */
using UnityEngine;
using System;

public class Alipay : MonoBehaviour
{
    #region 参数分解标志和付款失败的外部数据库查表索引
    /// <summary>
    /// PayResult sets this and the success branch of AlipayCallBack reads it, so PayResult must run
    /// first in each callback.
    /// </summary>
    private string[] m_strMessageSplitOne;
    /// <summary>
    /// The pieces of one field of m_strMessageSplitOne, split on double quotes.
    /// </summary>
    private string[] m_strMessageSplitTwo;
    /// <summary>
    /// The index of the error text to show. The switch sets it, and the message box and PayMessage
    /// read it.
    /// </summary>
    private int m_nPayFailNum;
    #endregion
    #region 支付结果回调
    private void AlipayCallBack(string result)
    {
        bool bSucceed = false;

        // PayResult returns piece 1 of the result split on ';', '{' and '}'. For example,
        // "a={9000};b={x}" splits into "a=", "9000", "", "b=", "x", "", so piece 1 is "9000".
        switch (PayResult(result))//除9000以外的状态码获取不了订单信息
        {
            case "9000":
                Debug.Log("支付成功");
                bSucceed = true;
                break;
            // Each failure code stores a different text index, 40 to 50; 9000 is the only success.
            case "4000":
                m_nPayFailNum = 40;
                Debug.Log("支付失败, 系统异常");
                break;
            case "4001":
                m_nPayFailNum = 41;
                Debug.Log("支付失败, 数据格式不正确");
                break;
            case "4003":
                m_nPayFailNum = 42;
                Debug.Log("支付失败, 绑定的支付宝账户被冻结或不允许支付");
                break;
            case "4004":
                m_nPayFailNum = 43;
                Debug.Log("支付失败, 已解除支付宝账户绑定");
                break;
            case "4005":
                m_nPayFailNum = 44;
                Debug.Log("支付失败, 支付宝账户绑定失败或没有绑定");
                break;
            case "4006":
                m_nPayFailNum = 45;
                Debug.Log("支付失败, 订单支付失败");
                break;
            case "4010":
                m_nPayFailNum = 46;
                Debug.Log("支付失败, 已重新绑定账户");
                break;
            case "6000":
                m_nPayFailNum = 47;
                Debug.Log("支付失败, 支付服务正在进行升级操作");
                break; 
            case "6001":
                m_nPayFailNum = 48;
                Debug.Log("支付失败, 中途主动取消支付操作");
                break; 
            case "7001":
                m_nPayFailNum = 49;
                Debug.Log("支付失败, 网页支付失败");
                break; 
            case "3000":
                m_nPayFailNum = 50;
                Debug.Log("支付失败, 没有安装支付宝");
                break;
            default:
                break;
        }

        if (bSucceed)
        {
            // Piece 7 of the first split is split on the quote mark, so quoted values land at odd
            // indices. For example, x="a"&y="b" gives x=, a, &y=, b, "" with the values at 1 and
            // 3.
            m_strMessageSplitTwo = SplitMessage(m_strMessageSplitOne[7], new char[] { '\"' });
            // These values sit at fixed indices and are only logged here.
            string strOutTradeNo = m_strMessageSplitTwo[3];
            string strSubject = m_strMessageSplitTwo[5];
            string strQuantity = m_strMessageSplitTwo[7];
            string strFee = m_strMessageSplitTwo[9];
            string strSign = m_strMessageSplitTwo[27];



            Debug.Log("OutTradeNo:" + strOutTradeNo);
            Debug.Log("Subject:" + strSubject);
            Debug.Log("Quantity:" + strQuantity);
            Debug.Log("Fee:" + strFee);
            Debug.Log("Sign:" + strSign);
           
            // Actor data is fetched again from the server rather than taken from the parsed
            // strings.
            Singleton<ServerResultManager>.Instance.GetActorData(null) ;
            // DontRequireReceiver stops Unity from reporting an error when no parent object
            // handles AlipayResultCallBack.
            base.SendMessageUpwards("AlipayResultCallBack", bSucceed, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            // The index stored by the switch picks the text, and the result message is sent only
            // when the player presses the button.
            string strErrorMessage = UIManage.m_UIManageInstance.m_UIPromptBounced.m_landatainstance.GetCurTextData(m_nPayFailNum);
            MessageBoxManager MsgmanagerBox = MainManage.GetMessageBoxManager();
            MsgmanagerBox.AddNewMessage("支付宝错误", strErrorMessage, "确定", () =>
            {
                base.SendMessageUpwards("AlipayResultCallBack", bSucceed, SendMessageOptions.DontRequireReceiver);
            }, MessageBoxManager.MessageType.Normal);
        }
    }

    private void CmgpayCallBack(string result)
    {
        Debug.Log("Result:" + result);
        // The status is piece 1 of the "|" split; for example, "x|1" gives "1", which means
        // success.
        string[] strCmgSplit = result.Split('|');
        bool bSucceed = false;
        // Codes 2 and 3 reuse indices 45 and 48, the same texts as Alipay's 4006 and 6001; code 0
        // uses 39.
        switch (strCmgSplit[1])
        {
            case "0":
                m_nPayFailNum = 39;
                Debug.Log("支付异常"); 
                break;
            case "1":
                bSucceed = true;
                Debug.Log("支付成功");
                break;
            case "2":
                m_nPayFailNum = 45;
                Debug.Log("支付失败");
                break;
            case "3":
                m_nPayFailNum = 48;
                Debug.Log("支付失败, 中途主动取消支付操作");
                break;
            default:
                break;
        }
        if (bSucceed)
        {
            // Same success path as AlipayCallBack, but no order details are parsed.
            Singleton<ServerResultManager>.Instance.GetActorData(null);
            base.SendMessageUpwards("AlipayResultCallBack", bSucceed, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            string strErrorMessage = UIManage.m_UIManageInstance.m_UIPromptBounced.m_landatainstance.GetCurTextData(m_nPayFailNum);
            MessageBoxManager MsgmanagerBox = MainManage.GetMessageBoxManager();
            MsgmanagerBox.AddNewMessage("支付失败", strErrorMessage, "确定", () =>
            {
                base.SendMessageUpwards("AlipayResultCallBack", bSucceed, SendMessageOptions.DontRequireReceiver);
            }, MessageBoxManager.MessageType.Normal);
        }
    }

    /// <summary>
    /// Removes itself from delCloseBounceEvent before opening the prompt, so one subscription runs
    /// it only once.
    /// </summary>
    void PayMessage()
    {
        UIManage.m_UIManageInstance.m_UIServerData.delCloseBounceEvent -= new UIServerData.delCloseBounce(PayMessage);
        UIManage.m_UIManageInstance.m_UIPromptBounced.OpenPropBounce(m_nPayFailNum, 0);
    }


    #endregion

    #region 支付宝订单信息获取函数
    private string PayResult(string result)
    {
        m_strMessageSplitOne = SplitMessage(result, new char[] { ';', '{', '}' });
        return m_strMessageSplitOne[1];
    }

    /// <summary>
    /// A thin wrapper over string.Split. Empty pieces are kept, which is why the indices above
    /// count the empty strings between adjacent separators.
    /// </summary>
    private string[] SplitMessage(string strMessage, char[] cMarks)
    {
        return strMessage.Split(cMarks);
    }
    #endregion
}
