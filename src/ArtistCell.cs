using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An artist row of the quick-match list: the artist's name and photo above the artist's songs.
/// </summary>
public class ArtistCell : MonoBehaviour
{
    public Text artistName;
    public Image artistImage;
    public Image maskImageUI;
    public Texture2D maskImage;


    /// <summary>
    /// Lays out the template once; its copies keep that layout.
    /// </summary>
    public void setupCell(Vector2 size)
    {
        artistName.fontSize = (int)(size.x / 16f);
        artistName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x * 0.3f, size.x * 0.6f);
        artistName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.3f, size.y * 0.4f);
        maskImageUI.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x * 0.07f, size.y * 0.75f);
        maskImageUI.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.125f, size.y * 0.75f);
        artistImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, maskImageUI.rectTransform.sizeDelta.x);
        artistImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, maskImageUI.rectTransform.sizeDelta.y);
    }

    /// <summary>
    /// Shows the name at once, then waits for the photo file and shows it. It runs as a coroutine
    /// of the QuickMatch, which keeps it going after the call returns.
    /// </summary>
    public IEnumerator loadCell(Artist artist, Vector2 size)
    {
        artistName.text = artist.name;

        if (artist.photo != null)
        {
            WWW localFile = new WWW("file://" + artist.photo);
            yield return localFile;
            // The row may have been destroyed by a tab change while the file was loading.
            if (this == null || !string.IsNullOrEmpty(localFile.error))
            {
                yield break;
            }
            Texture2D texture = HUD.Instance.Resize(localFile.texture, maskImage.width, maskImage.height);
            artistImage.sprite = Sprite.Create(texture, new Rect(0, 0, maskImage.width, maskImage.height), Vector2.zero);
        }
    }
}
