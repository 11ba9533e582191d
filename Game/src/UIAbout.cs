/*
 * About screen: back navigation is left to the base class, and OpenURL opens a fixed web page.
 */
using UnityEngine;

public class UIAbout : UIBasic
{
    protected override void ChangeUIInterfaceBack()
    {
        base.ChangeUIInterfaceBack();
    }

    void OpenURL()
    {
        Application.OpenURL("http://www.studio.example");
    }
}
