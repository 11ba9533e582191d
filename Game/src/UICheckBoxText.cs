using UnityEngine;

/// <summary>
/// A checkbox used as a text tab: a click checks it and fires ResponseOnClickEvent, as UICheckbox
/// does.
/// </summary>
public class UICheckBoxText : UICheckbox
{
}
