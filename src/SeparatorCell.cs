/*
 * Formats one alphabetical header row. It scales the font and background to the given row size,
 * makes the background fully opaque and shows the letter upper-cased.
 */
using UnityEngine;
using UnityEngine.UI;


public class SeparatorCell : MonoBehaviour
{
    public Text title;
    public Image background;


    public void loadCell(char letter, Vector2 size) {
        title.fontSize = (int)size.x / 20;
        background.rectTransform.sizeDelta = size;
        background.color = new Color(background.color.r, background.color.g, background.color.b, 1);
        title.rectTransform.sizeDelta = new Vector2(size.x / 10f, size.y);
        title.rectTransform.localPosition = new Vector3(-size.x / 2f + (size.x / 7f), -size.y / 9.5f, -2);
        // Overrides the horizontal position and width set above; the vertical offset from
        // localPosition stays.
        title.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x * 0.07f, size.x * 0.3f);
        title.text = letter.ToString().ToUpper();
    }
}
