using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A song row of the quick-match list. QuickMatch sizes the template with setupCell and fills
/// each copy with loadCell; a tap opens the song card through QuickMatch.loadSong.
/// </summary>
public class SongCellQ : MonoBehaviour
{
    public Song currentSong;

    public Text songName;
    public Text stars;
    public Text like;


    void Awake()
    {
        // Listeners added at run time are not copied by Instantiate, so every copy wires its own.
        Button button = GetComponent<Button>();
        if (button == null)
        {
            button = gameObject.AddComponent<Button>();
        }
        button.onClick.AddListener(open);
    }

    /// <summary>
    /// Lays out the texts for a row of the given size. QuickMatch calls it once on the template,
    /// so the copies start with this layout; loadCell lays them out again for their own size.
    /// </summary>
    public void setupCell(Vector2 size)
    {
        songName.fontSize = (int)(size.x / 20f);
        stars.fontSize = (int)(size.x / 28f);
        like.fontSize = (int)(size.x / 22f);

        songName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x * 0.12f, size.x * 0.5f);
        songName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.3f, size.y * 0.4f);
        stars.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, size.x * 0.12f, size.x * 0.2f);
        stars.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.3f, size.y * 0.4f);
        like.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, size.x * 0.04f, size.x * 0.07f);
        like.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 0.3f, size.y * 0.4f);
    }

    /// <summary>
    /// Shows the song's name and the stars of its best match. favorite is true in the Favorites
    /// tab, where the row also shows the like heart.
    /// </summary>
    public void loadCell(Song song, Vector2 size, bool favorite)
    {
        currentSong = song;
        setupCell(size);
        songName.text = song.name;
        stars.text = SongCell.getStars(song);
        // The same heart the card shows for a liked song.
        like.text = favorite ? "\uF004" : string.Empty;
    }

    public void open()
    {
        if (currentSong == null)
        {
            return;
        }
        GameObject.Find("QuickMatch").GetComponent<QuickMatch>().loadSong(this);
    }
}
