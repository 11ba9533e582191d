/*
 * Confirmation popup for enlarging the equipment backpack: Open shows the cost and new capacity
 * and keeps a confirm action, which runs after the popup closes; cancel only closes.
 */
using UnityEngine;
using System;

public class UIEquipExpandBox : UIPopUpWindow 
{
    private const int MESSAGE_TEXT = 34;
    public UILabel messageLabel;
    public UIButton cancelButton;
    public UIButton confirmButton;

    public UILabel costLabel;
    private Action mConfirmCallback;

    void Awake()
    {
        UIEventListener.Get(cancelButton.gameObject).onClick += ClickCancelButton;
        UIEventListener.Get(confirmButton.gameObject).onClick += ClickConfirmButton;
    }

    public void Open(int targetSpace, int cost, Action confirmCallback)
    {
        mConfirmCallback = confirmCallback;
        // Text MESSAGE_TEXT is formatted with the cost first and the target capacity second.
        messageLabel.text = ConstDataHelp.ParseString(ConstDataHelp.GetUIText(MESSAGE_TEXT), cost, targetSpace);
        costLabel.text = cost.ToString();
        base.Open();
    }

    private void ClickCancelButton(GameObject go)
    {
        Close();
    }

    private void ClickConfirmButton(GameObject go)
    {
        // Closing before the callback runs means the popup is already shut when the callback runs.
        Close();
        if (mConfirmCallback != null)
        {
            mConfirmCallback();
        }
    }
}
