/*
 * Account-binding form built on the registration screen. It requests a bind-type verification code
 * for the first field and, once all five fields pass, sends the binding request. When the code
 * request succeeds, the send button is locked and its countdown starts; when binding succeeds, the
 * screen goes back.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

public class UIBindRegister : UIUserRigister
{
    protected override void GetAutuCode()
    {
        // A code is requested only while the first field shows its valid marker.
        if (!m_objRight[0].activeSelf)
        {
            Prompt(0, false);
            return;
        }

        Singleton<ServerResultManager>.Instance.GetVerificationCode(VerificationCodeType.BindAccount, m_uiLabels[0].text, (state, datas) =>
        {
            if (state)
            {
                // Turning off the collider blocks repeat requests while IEAutoCodeTime runs.
                m_btnsendConfirmNum.collider.enabled = false;
                StartCoroutine(IEAutoCodeTime());
            }
            else
            {
                RegisterIDErrorPrompt();
                OnSubmitID();
                GetVerificationCodeResult getVerificationCodeResult = datas as GetVerificationCodeResult;
                ShowError((MWKResultValue)getVerificationCodeResult.ResultValue);
            }
        });
    }

    protected override void Register()
    {
        // Counts down from 5 for each field whose valid marker is active or missing, so any
        // remainder means an invalid field: with 4 valid fields the count ends at 1 and nothing is
        // sent.
        int nRegisterCount = 5;

        for (int i = 0; i < 5; i++)
        {
            if (m_objRight[i] != null && !m_objRight[i].activeSelf)
            {
                if (m_objError[i] != null)
                {
                    m_objError[i].SetActive(false);
                    Prompt(i, false);
                }
            }
            else
            {
                nRegisterCount--;
            }
        }
        if (nRegisterCount > 0)
        {
            return;
        }

        // Sends the first two fields and the fifth field as a number; int.Parse throws
        // FormatException if the fifth field is not an integer.
        Singleton<ServerResultManager>.Instance.BindingAccount(
            m_uiLabels[0].text,
            m_uiLabels[1].text,
            int.Parse(m_uiLabels[4].text),
            (state, datas) =>
            {
                if (state)
                {
                    ChangeUIInterfaceBack();
                }
                else
                {
                    BindingAccountResult bindAccountResult = datas as BindingAccountResult;
                    // The cast yields null when the data is not a BindingAccountResult, and then
                    // no error is shown.
                    if (bindAccountResult != null)
                    {
                        ShowError((MWKResultValue)bindAccountResult.ResultValue);
                    }
                }
            });
    }
}
