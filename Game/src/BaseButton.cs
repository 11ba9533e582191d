/*
 * Sets a button's label text and shows one of two background sprites, blue or pink, according to
 * the chosen style.
 */
using UnityEngine;

public class BaseButton : MonoBehaviour
{
    public enum ButtonStyle
    {
        Blue,
		Pink,
    }
    public UILabel textLabel;
    public UISprite blueBackground;
    public UISprite pinkBackground;

    public void SetData(string text, ButtonStyle style)
    {
        textLabel.text = text;
		blueBackground.gameObject.SetActive(style==ButtonStyle.Blue);
        pinkBackground.gameObject.SetActive(style==ButtonStyle.Pink);
    }
}
