/*
 * Fills one leaderboard row. loadCell is a coroutine that downloads the player photo from the
 * server and shrinks it with Resize to the mask texture's size. It then sizes and fills the photo,
 * name, rank and score in proportion to the given row size.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RankCell : MonoBehaviour
{

    public Image playerImage;
    public Image maskImageUI;
    public Texture2D maskImage;
    public Text name;
    public Text rank;
    public Text score;
    



    public IEnumerator loadCell(JRank newRank, Vector2 size)
    {
        Debug.Log(DBFacade.Instance.serverURL + "app/public/" + newRank.photo);
        WWW localFile = new WWW(DBFacade.Instance.serverURL + "app/public/" + newRank.photo);
        // Waits until the download finishes before reading the texture. The downloaded original is
        // destroyed once resized, and the copy backs the sprite.
        yield return localFile;
        Texture2D photo = localFile.texture;
        localFile.Dispose();
        Texture2D texture = Resize(photo, maskImage.width, maskImage.height);
        Destroy(photo);
        // Layout runs only if playerImage is present after the wait; a destroyed Unity object also
        // compares equal to null.
        if(playerImage != null)
        {
            playerImage.sprite = Sprite.Create(texture, new Rect(0, 0, maskImage.width, maskImage.height), Vector2.zero);
            maskImageUI.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x * 0.25f, size.y * 0.67f);
            maskImageUI.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.15f, size.y * 0.67f);
            playerImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, maskImageUI.rectTransform.sizeDelta.x);
            playerImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, maskImageUI.rectTransform.sizeDelta.y);

            name.fontSize = (int)(size.x / 24.0f);
            rank.fontSize = (int)(size.x / 22.0f);
            score.fontSize = (int)(size.x / 22.0f);

            name.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x * 0.39f, size.x * 0.2f);
            name.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.34f, size.y * 0.3f);
            // Names longer than 15 characters become their first 12 plus "...", so a 20-character
            // name shows as 15.
            if(newRank.name.Length > 15) {
                name.text = newRank.name.Substring(0, 12) + "...";
            } else {
                name.text = newRank.name;
            }
            rank.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x * 0.05f, size.x * 0.2f);
            rank.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.33f, size.y * 0.3f);
            rank.text = newRank.rank + string.Empty;
            score.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, size.x * 0.035f, size.x * 0.2f);
            score.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.33f, size.y * 0.3f);
            score.text = newRank.score + string.Empty;
        }
    }

    public Texture2D Resize(Texture2D source, int newWidth, int newHeight)
    {
        // Stretches to the exact size without keeping the aspect ratio, and also sets the source
        // to point filtering. ReadPixels copies from the active render texture, so it is set
        // before and cleared after, and the temporary texture is released. The caller owns the
        // result.
        source.filterMode = FilterMode.Point;

        RenderTexture rt = RenderTexture.GetTemporary(newWidth, newHeight);
        rt.filterMode = FilterMode.Point;
        RenderTexture.active = rt;
        Graphics.Blit(source, rt);

        Texture2D tex = new Texture2D(newWidth, newHeight);
        tex.ReadPixels(new Rect(0, 0, newWidth, newHeight), 0, 0);
        tex.Apply();

        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(rt);

        return tex;
    }
}
