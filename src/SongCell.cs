using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A song row of a concert (HUDConcertContent keeps five of them). A tap opens the song card
/// through Gallery.loadSong, which hands this cell's stars and artist picture to the card.
/// </summary>
public class SongCell : MonoBehaviour
{
    public Song currentSong;

    public Text songName;
    public Text artistName;
    public Text duration;
    public Text stars;

    public Image artistImage;
    public Image maskImageUI;
    public Texture2D maskImage;

    // Same glyphs as the card in HUDPlay.
    private const string sempty = "\uF006";
    private const string sfull = "\uF005";


    void Awake()
    {
        // Listeners added at run time are not copied by Instantiate, so every clone wires its own.
        Button button = GetComponent<Button>();
        if (button == null)
        {
            button = gameObject.AddComponent<Button>();
        }
        button.onClick.AddListener(open);
    }

    public IEnumerator loadCell(Song song, Vector2 size)
    {
        currentSong = song;
        Artist artist = DBFacade.Instance.getArtist(song.artist_id);

        songName.fontSize = (int)(size.x / 20f);
        artistName.fontSize = (int)(size.x / 24f);
        duration.fontSize = (int)(size.x / 26f);
        stars.fontSize = (int)(size.x / 28f);

        songName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x * 0.25f, size.x * 0.45f);
        songName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.2f, size.y * 0.3f);
        artistName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x * 0.25f, size.x * 0.45f);
        artistName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.55f, size.y * 0.3f);
        duration.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, size.x * 0.05f, size.x * 0.2f);
        duration.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.55f, size.y * 0.3f);
        stars.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, size.x * 0.05f, size.x * 0.2f);
        stars.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.2f, size.y * 0.3f);

        songName.text = song.name;
        artistName.text = artist != null ? artist.name : string.Empty;
        // "3.45" is shown as "(3:45)", as on the card.
        duration.text = song.time != null ? "(" + song.time.Replace(".", ":") + ")" : string.Empty;
        stars.text = getStars(song);

        if (artist != null && artist.photo != null)
        {
            WWW localFile = new WWW("file://" + artist.photo);
            yield return localFile;
            // A second loadCell may have replaced the song while the picture was loading.
            if (currentSong != song || !string.IsNullOrEmpty(localFile.error))
            {
                yield break;
            }
            Texture2D texture = HUD.Instance.Resize(localFile.texture, maskImage.width, maskImage.height);
            artistImage.sprite = Sprite.Create(texture, new Rect(0, 0, maskImage.width, maskImage.height), Vector2.zero);
            maskImageUI.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x * 0.05f, size.y * 0.75f);
            maskImageUI.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.125f, size.y * 0.75f);
            artistImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, maskImageUI.rectTransform.sizeDelta.x);
            artistImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, maskImageUI.rectTransform.sizeDelta.y);
        }
    }

    /// <summary>
    /// Shows the stars again for the song last loaded, after a play may have raised its best score.
    /// </summary>
    public void refresh()
    {
        if (currentSong != null)
        {
            stars.text = getStars(currentSong);
        }
    }

    public void open()
    {
        if (currentSong == null)
        {
            return;
        }
        HUD.Instance.getGallery().loadSong(this);
    }

    /// <summary>
    /// Five stars from the best match of the song, by the bands the card in HUDPlay uses: hit
    /// notes up to 20 percent give one star, up to 40 two, up to 60 three, up to 90 four, above
    /// 90 five. No match gives five empty stars.
    /// </summary>
    public static string getStars(Song song)
    {
        Match match = DBFacade.Instance.getMaxScoreSong(song.id);
        int full = 0;
        if (match != null && match.notes > 0)
        {
            int total = song.getTotalNotes(match.difficulty);
            if (total > 0)
            {
                float porcentaje = ((match.notes * 100) / total);
                if (porcentaje > 0 && porcentaje <= 20) full = 1;
                if (porcentaje > 20 && porcentaje <= 40) full = 2;
                if (porcentaje > 40 && porcentaje <= 60) full = 3;
                if (porcentaje > 60 && porcentaje <= 90) full = 4;
                if (porcentaje > 90) full = 5;
            }
        }
        string text = string.Empty;
        for (int i = 0; i < 5; i++)
        {
            text += i < full ? sfull : sempty;
        }
        return text;
    }
}
