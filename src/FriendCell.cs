/*
 * Fills one friend entry in a UI list. The loadCell coroutine loads the friend's photo from a URL
 * or a local path, resamples it to the mask texture's size and shows it as a sprite. It then sizes
 * and places the name, points, level and rank labels as fractions of the cell size it is given.
 * Resize does the resampling through a temporary render texture. loadCell must run as a coroutine,
 * and the labels are filled only after the photo step ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class FriendCell : MonoBehaviour
{
    string ID;

    public Image friendImage;
    public Image maskImageUI;

    /// <summary>
    /// Only its width and height are used, as the size of the resampled photo and its sprite rect.
    /// </summary>
    public Texture2D maskImage;

    public Text friendNameTitle;
    public Text pointsTitle;
    public Text levelTitle;
    public Text rankTitle;
    public Text rankNTitle;

    Friend currentFriend;

    
    public void setupCell(Vector2 size)
    {
        
    }

    public IEnumerator loadCell(Friend friend, Vector2 size)
    {
        ID = friend.id;
        currentFriend = friend;
        if (friend.photo != null)
        {
            WWW localFile;
            if (friend.photo.StartsWith("http"))
                localFile = new WWW(friend.photo);
            else
                localFile = new WWW("file://" + friend.photo);
            yield return localFile;
            if (localFile != null)
            {
                Texture2D localImage = localFile.texture;

                localImage = Resize(localImage, maskImage.width, maskImage.height);
                if (friendImage != null)
                {
                    
                    friendImage.sprite = Sprite.Create(localImage, new Rect(0, 0, maskImage.width, maskImage.height), Vector2.zero);
                    
                    // For a 400x200 cell, the mask becomes a 100x100 square, 96 from the left and
                    // 57 from the top.
                    maskImageUI.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x * 0.24f, size.y * 0.5f);
                    maskImageUI.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.285f, size.y * 0.5f);

                    // Pinning the mask to parent edges above makes its sizeDelta equal its pixel
                    // size, so the photo matches the mask.
                    friendImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, maskImageUI.rectTransform.sizeDelta.x);
                    friendImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, maskImageUI.rectTransform.sizeDelta.y);

                }

            }
        }

        // Fonts scale with cell width: a 400-wide cell gives 21, 14, 13, 16 and 18.
        friendNameTitle.fontSize = (int)(size.x / 18.5f);
        pointsTitle.fontSize = (int)(size.x / 27.5f);
        levelTitle.fontSize = (int)(size.x / 30.5f);
        rankTitle.fontSize = (int)size.x / 24;
        rankNTitle.fontSize = (int)size.x / 22;


        friendNameTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x * 0.41f, size.x * 0.5f);
        friendNameTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.21f, size.y * 0.3f);
        // Longer names show 12 characters plus "...", so the label never exceeds 15 characters.
        if (friend.name.Length > 15)
        {
            friendNameTitle.text = friend.name.Substring(0, 12) + "...";
        }
        else
        {
            friendNameTitle.text = friend.name;
        }
        
        pointsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x * 0.41f, size.x * 0.4f);
        pointsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.46f, size.y * 0.2f);


        pointsTitle.text = friend.score + " Puntos";

        levelTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x * 0.41f, size.x * 0.4f);
        levelTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.65f, size.y * 0.15f);
        levelTitle.text = "Nivel " + friend.level;


        rankTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x * 0.08f, size.x * 0.1f);
        rankTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.29f, size.y * 0.27f);
        rankTitle.text = "Rank";

        rankNTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x * 0.092f, size.x * 0.13f);
        rankNTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.48f, size.y * 0.27f);
        rankNTitle.text = string.Empty + friend.rank;
    }


    /// <summary>
    /// Point filtering picks the nearest texels without blending, and it changes the source's
    /// filterMode. ReadPixels copies from the active render texture, so it is set before the copy
    /// and cleared after.
    /// </summary>
    public Texture2D Resize(Texture2D source, int newWidth, int newHeight)
    {
        source.filterMode = FilterMode.Point;
        RenderTexture rt = RenderTexture.GetTemporary(newWidth, newHeight);
        rt.filterMode = FilterMode.Point;
        RenderTexture.active = rt;
        Graphics.Blit(source, rt);
        Texture2D nTex = new Texture2D(newWidth, newHeight);
        nTex.ReadPixels(new Rect(0, 0, newWidth, newHeight), 0, 0);
        nTex.Apply();
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(rt);
        return nTex;
    }
}
