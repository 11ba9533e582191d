using System.Collections.Generic;
using UnityEngine;
using Dravalix.MWKShareLib;

/// <summary>
/// The lobby's scrolling notice line: shows the official notices meant for the marquee, and hides
/// itself while there are none.
/// </summary>
public class UIMarquee : MonoBehaviour
{
    public UILabel label;

    public void UpdateData()
    {
        List<string> texts = new List<string>();
        List<OfficialNotificationData> notices = SingletonSystem<GameData>.Instance.OfficialNotificationList;
        if (notices != null)
        {
            foreach (OfficialNotificationData notice in notices)
            {
                if (notice.ShowType == NoticeShowType.Marquee || notice.ShowType == NoticeShowType.Both)
                {
                    texts.Add(notice.Text);
                }
            }
        }
        label.text = string.Join("    ", texts.ToArray());
        gameObject.SetActive(texts.Count > 0);
    }
}
