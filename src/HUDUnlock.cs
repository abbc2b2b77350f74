/*
 * Shows the screen that reveals an unlocked song: Awake sizes and places every element from the
 * screen dimensions, then deactivates the object. The object has to be active again before
 * showUnlockedSong is called, since that method starts a coroutine. showUnlockedSong fills in the
 * names, hides the images and titles by making them transparent and scaling them to zero, starts
 * the particles, disables the continue button and launches loadCell. loadCell reads the artist
 * photo, shrinks it with Resize, re-enables the button, tweens the elements up to full size and
 * sets showSong. Update then fades the elements in, one step per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class HUDUnlock : MonoBehaviour
{
    //Componentes específicos no editor
    public Camera HUDCamera;

    // UI
    public RectTransform screenRect;

    public Image continueButton;
    public Text continueTextButton;
    public Text message1, message2;
    public Text concertTitle;
    public Text songTitle;
    public Text artistTitle;
    public Image sparkleImage;
    public Image songImage;
    public Image maskImageUI;
    public Texture2D maskImage;
    bool showSong = false;
    // The song photo that loadCell made for the last unlock, released when the next one replaces it.
    Sprite songPhoto;
    public ParticleSystem particles;

    void Awake()
    {
        //Seta valores
        screenRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, Screen.width);
        screenRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, Screen.height);
        continueTextButton.fontSize = (int)(Screen.width / 20f);
        // The inset is W/2 − 0.4W = 0.1W and the width is 0.8W, so the button is centred: with W =
        // 1080 the inset is 108 and the width is 864.
        continueButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width / 2 - Screen.width * 0.8f / 2f, Screen.width * 0.8f);
        continueButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height * 0.145f, Screen.height * 0.065f);

        maskImageUI.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.height * 0.165f);
        maskImageUI.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height * 0.395f, Screen.height * 0.165f);
        // This runs after the mask is sized, so the song image matches the mask's final size.
        songImage.rectTransform.sizeDelta = maskImageUI.rectTransform.sizeDelta;

        message1.fontSize = (int)(Screen.width / 19f);
        message1.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width * 0.5f-Screen.width*0.7f/2f, Screen.width*0.7f);
        message1.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height * 0.83f, Screen.height * 0.042f);

        message2.fontSize = (int)(Screen.width / 19f);
        message2.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width * 0.5f - Screen.width * 0.7f / 2f, Screen.width * 0.7f);
        message2.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height * 0.68f, Screen.height * 0.042f);

        songTitle.fontSize = (int)(Screen.width / 18f);
        songTitle.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width * 0.5f);
        songTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height * 0.35f, Screen.height*0.042f);

        artistTitle.fontSize = (int)(Screen.width / 19f);
        artistTitle.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width * 0.5f);
        artistTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height * 0.305f, Screen.height * 0.042f);

        concertTitle.fontSize = (int)(Screen.width / 19f);
        concertTitle.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width * 0.5f);
        concertTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height * 0.75f, Screen.height * 0.042f);

        sparkleImage.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.height * 0.13f, Screen.height * 0.19f);
        // The height keeps the sprite's aspect ratio: with H = 1920 the width is 364.8, and a
        // sprite twice as tall as wide gets a height of 729.6.
        sparkleImage.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height * 0.49f, (sparkleImage.sprite.bounds.size.y / sparkleImage.sprite.bounds.size.x) *Screen.height * 0.19f);

        // The object is hidden only after layout, so the sizes are set while the object is still
        // active.
        gameObject.SetActive(false);
    }

    // Mostração da música aleatória desbloqueada:
    public void showUnlockedSong(Concert concert, Song unlockedSong)
    {
        continueTextButton.text = LocalizationText.GetText("continue");
        songTitle.text = unlockedSong.name;
        concertTitle.text = concert.name;

        Artist artist = DBFacade.Instance.getArtist(unlockedSong.artist_id);
        artistTitle.text = artist.name;

        // Alpha starts at 0 so that Update's per-frame increments fade these elements in from
        // nothing.
        songImage.color = new Color(1, 1, 1, 0);
        artistTitle.color = new Color(1, 1, 1, 0);
        songTitle.color = new Color(1, 1, 1, 0);
        concertTitle.color= new Color(1, 1, 1, 0);

        // Scale zero is the starting point for the DOScale tweens in loadCell.
        maskImageUI.transform.localScale = Vector3.zero;
        concertTitle.transform.localScale = Vector3.zero;
        songTitle.transform.localScale = Vector3.zero;
        artistTitle.transform.localScale = Vector3.zero;

        StartCoroutine(loadCell(artist.photo));
        particles.Play();

        // The button is re-enabled at the end of loadCell, whether or not the photo could be read.
        continueButton.GetComponent<Button>().enabled = false;
    }

    public IEnumerator loadCell(string imageName)
    {
        // imageName is used as a local file path.
        WWW localFile = new WWW("file://" + imageName);
        yield return localFile;
        // A photo that can't be read is not shown: the image keeps the sprite it has.
        if (string.IsNullOrEmpty(localFile.error))
        {
            Texture2D photo = localFile.texture;
            // The photo is copied at the mask texture's size, so the downloaded original is no
            // longer needed and is destroyed.
            Texture2D texture = Resize(photo, maskImage.width, maskImage.height);
            Destroy(photo);

            // The previous sprite and its texture are freed before they are replaced.
            if (songPhoto != null) { Destroy(songPhoto.texture); Destroy(songPhoto); }
            songImage.sprite = songPhoto = Sprite.Create(texture, new Rect(0, 0, maskImage.width, maskImage.height), Vector2.zero);
        }
        localFile.Dispose();

        continueButton.GetComponent<Button>().enabled = true;
        // SetUpdate(true) runs the tweens on unscaled time, so they still play when Time.timeScale
        // is 0. With these delays the concert title starts at 0.1 s, the mask at 0.3 s, and song
        // and artist at 0.4 s, each growing for 0.3 s with an overshoot.
        maskImageUI.transform.DOScale(Vector3.one, 0.3f).SetDelay(0.3f).SetUpdate(true).SetEase(Ease.OutBack);
        concertTitle.transform.DOScale(Vector3.one, 0.3f).SetDelay(0.1f).SetUpdate(true).SetEase(Ease.OutBack);
        songTitle.transform.DOScale(Vector3.one, 0.3f).SetDelay(0.4f).SetUpdate(true).SetEase(Ease.OutBack);
        artistTitle.transform.DOScale(Vector3.one, 0.3f).SetDelay(0.4f).SetUpdate(true).SetEase(Ease.OutBack);
        showSong = true;
    }

    void Update()
    {
        if (showSong)
        {
            // The artist name fades slowest, at 0.03 a frame, so it needs about 34 frames. The
            // loop stops on its alpha, and by then the other elements have already passed 1.
            songImage.color = new Color(1, 1, 1, songImage.color.a + 0.04f);
            artistTitle.color = new Color(1, 1, 1, artistTitle.color.a + 0.03f);
            songTitle.color = new Color(1, 1, 1, songTitle.color.a + 0.04f);
            concertTitle.color = new Color(1, 1, 1, concertTitle.color.a + 0.05f);
            if (artistTitle.color.a >= 1)
                showSong = false;
        }
    }

    public Texture2D Resize(Texture2D source, int newWidth, int newHeight)
    {
        // Point filtering and a temporary render texture made active let ReadPixels below copy the
        // scaled image.
        source.filterMode = FilterMode.Point; RenderTexture rt = RenderTexture.GetTemporary(newWidth, newHeight); rt.filterMode = FilterMode.Point; RenderTexture.active = rt;
        Graphics.Blit(source, rt);
        Texture2D nTex = new Texture2D(newWidth, newHeight);
        nTex.ReadPixels(new Rect(0, 0, newWidth, newHeight), 0, 0);
        nTex.Apply();
        // The active target is cleared and the temporary texture released; the returned texture
        // belongs to the caller.
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(rt);
        return nTex;
    }

    public void hide()
    {
        // Only deactivates the screen; songPhoto stays alive until the next unlock replaces it.
        gameObject.SetActive(false);
    }
}
