/*
 * Floating value text. StartEffect places it beside a target, sets its text and color, and tweens
 * it 50 units up over one second; when the tween finishes, the object destroys itself.
 */
using UnityEngine;

public class UIValueChangeEffect : MonoBehaviour
{
    public const float ANIMATION_INTERVAL = 1;

    public enum ValueType
    {
        Normal,
        EP,
    }

    public UILabel uiLabel;
    public UISprite uiSprite;

    private Vector3 moveOffset = new Vector3(0, 50, 0);

    public void StartEffect(Transform targetTrans, Color color,ValueType valueType, string addValue)
    {
        uiLabel.text = addValue;
        uiLabel.color = color;
        this.transform.parent = targetTrans.parent;
        this.transform.localScale = Vector3.one;
        Vector3 startPos = targetTrans.localPosition;
        // The start point is the target's position with z lowered by 120.
        startPos.z = startPos.z - 120;
        TweenPosition tween = TweenPosition.Begin(this.gameObject, ANIMATION_INTERVAL, startPos + moveOffset);
        tween.from = startPos;
        tween.onFinished += OnFinished;
        // The extra sprite shows for EP values and stays hidden for Normal.
        uiSprite.gameObject.SetActive(valueType != ValueType.Normal);
    }

    private void OnFinished(UITweener tweener)
    {
        GameObject.Destroy(this.gameObject);
    }
}
