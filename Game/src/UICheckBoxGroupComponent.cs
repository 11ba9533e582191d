using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Radio group of checkboxes: the current one is checked and the others not; a click on one makes
/// it current. onSelectChange hears each change of the current checkbox.
/// </summary>
public class UICheckBoxGroupComponent : MonoBehaviour
{
    public Action onSelectChange;

    private List<UICheckBoxText> mCheckBoxes = new List<UICheckBoxText>();
    private UICheckBoxText mCurrentCheckbox;

    public UICheckBoxText currentCheckbox
    {
        get { return mCurrentCheckbox; }
        set
        {
            mCurrentCheckbox = value;
            for (int i = 0; i < mCheckBoxes.Count; i++)
            {
                mCheckBoxes[i].isChecked = mCheckBoxes[i] == value;
            }
            if (onSelectChange != null)
            {
                onSelectChange();
            }
        }
    }

    public void AddCheckBox(UICheckBoxText checkBox)
    {
        mCheckBoxes.Add(checkBox);
        checkBox.ResponseOnClickEvent += () => { currentCheckbox = checkBox; };
    }
}
