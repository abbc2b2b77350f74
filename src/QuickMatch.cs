/*
 * Builds a song-selection screen with three tabs (all unlocked, favorites, exclusives), each
 * listing artists grouped under letter separators with the artist's songs below. Start sizes every
 * UI element from the Screen dimensions, loads the database and creates the rows list before the
 * first listing is built. Each tab method first calls release, which recolours the tab buttons,
 * destroys the previous rows and reactivates the three template cells. The listing then clones the
 * templates into containerSong, places every clone by accumulated offsets and deactivates the
 * templates again. selectSong and loadSong hand a chosen song on to GameManager or HUD.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class QuickMatch : MonoBehaviour
{
    [Header("Metrics")]
    private Color backgroundButton = new Color(9f/255, 250f/255, 208f/255);
    /// <summary>
    /// Label colour of the selected tab; the labels of unselected tabs are set to white.
    /// </summary>
    private Color buttonText = new Color(49f / 255, 75f / 255, 227f / 255);
    public Camera gameCamera;
    public SpriteRenderer backgroundSprite;


    [Header("Text Elements")]
    public tk2dTextMesh title;


    [Header("Songs list")]
    public SongCellQ songCell;
    public ArtistCell artistCell;
    public SeparatorCell separatorCell;
    public RectTransform scrollBarSongs;
    public ScrollRect scrollRectSongs;
    public RectTransform containerSong;
    public RectTransform menuPanel;
    public Image button1;
    public Image button2;
    public Image button3;
    public Text buttonText1;
    public Text buttonText2;
    public Text buttonText3;

    /// <summary>
    /// Row heights derived in Start from the scroll area height. Every artist and song row is laid
    /// out with artistRowHeight and every separator with separatorHeight; songHeight only sizes the
    /// song template.
    /// </summary>
    private float artistRowHeight;
    private float songHeight;
    private float separatorHeight;

    [Header("Empty elements")]
    public RectTransform emptyLikes;
    public Text ELicon1;
    public Text ELicon2;
    public Text ELicon3;
    public Text ELmessage;
    public RectTransform emptyExclusives;
    public Image EEicon;
    public Text EEmessage1;
    public Text EEmessage2;


    [Header("Begin elements")]
    public RectTransform beginMessage;
    public Text beginTextMessage;
    public Text beginTextButton;
    public RectTransform buttonBeginMessage;
    public RectTransform buttonBeginShadowMessage;


    /// <summary>
    /// Every cloned separator, artist and song row currently shown, so release can destroy them
    /// before the next listing.
    /// </summary>
    private List<GameObject> rows;
    private AudioSource audioSource;


    void Start()
    {
        // Scales the background uniformly by the larger of the width and height ratios, so it
        // covers the whole view and overflows on the other axis. Example: a 4x8 sprite and a
        // 5.625x10 world view give ratios 1.406 and 1.25, so the scale is 1.406 and the sprite
        // becomes 5.625x11.25.
        float height = backgroundSprite.sprite.bounds.size.y;
        float width = backgroundSprite.sprite.bounds.size.x;
        float worldScreenHeight = gameCamera.orthographicSize * 2f;
        float worldScreenWidth = (worldScreenHeight / Screen.height) * Screen.width;
        if (((worldScreenWidth / width) > (worldScreenHeight / height)))
        {
            backgroundSprite.transform.localScale = new Vector3(worldScreenWidth / width, worldScreenWidth / width, 1);
        } else
        {
            backgroundSprite.transform.localScale = new Vector3(worldScreenHeight / height, worldScreenHeight / height, 1);
        }

        // Places the title at about 17.5% of the screen width and 95% of its height (2.85/3), at
        // depth 15 from the camera.
        title.transform.localPosition = gameCamera.ScreenToWorldPoint(new Vector3(Screen.width / 5.7f, (float)Screen.height / 3 * 2.85f, 15));


        // The scroll area takes the full width plus 5 pixels and about 65% of the height (1/1.54),
        // pinned to the bottom-left. Most sizes below read back its sizeDelta, so it must be laid
        // out first.
        scrollBarSongs.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width + 5);
        scrollBarSongs.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height / 1.54f);
        scrollBarSongs.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, Screen.width + 5);
        scrollBarSongs.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, scrollBarSongs.sizeDelta.y);

        menuPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width);
        // Sits directly above the scroll area: its bottom inset equals the scroll area's height,
        // and it is 1/21.5 of the screen tall.
        menuPanel.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height / 1.54f, Screen.height / 21.5f);

        // Integer division: on a 1080-wide screen the tab labels get font size 51.
        buttonText1.fontSize = Screen.width / 21;
        buttonText2.fontSize = Screen.width / 21;
        buttonText3.fontSize = Screen.width / 21;
        buttonText1.text = LocalizationText.GetText("all");
        buttonText2.text = LocalizationText.GetText("favorite");
        buttonText3.text = LocalizationText.GetText("exclusive");
        // Splits the menu into three equal tabs, each 10% taller than the panel. Screen.width / 3
        // is integer division, so on a 1081-wide screen each tab is 360 wide and one pixel is left
        // over.
        button1.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, Screen.width / 3);
        button1.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, menuPanel.sizeDelta.y * 1.1f);
        button2.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width / 3, Screen.width / 3);
        button2.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, menuPanel.sizeDelta.y * 1.1f);
        button3.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width / 3 * 2, Screen.width / 3);
        button3.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, menuPanel.sizeDelta.y * 1.1f);


        containerSong.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, scrollBarSongs.sizeDelta.x);
        // The empty-favorites and empty-exclusives panels cover the scroll area. Their icons and
        // messages are placed at fractions of the screen width and the scroll height, and each
        // panel is hidden until a tab finds nothing to list.
        emptyLikes.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, scrollBarSongs.sizeDelta.x);
        emptyLikes.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, scrollBarSongs.sizeDelta.y);
        ELicon1.fontSize = (int)(Screen.width / 7.8f);
        ELicon1.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width / 3.9f, Screen.width / 10);
        ELicon1.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, scrollBarSongs.sizeDelta.y / 13.8f, Screen.width / 10);
        ELicon2.fontSize = (int)(Screen.width / 16.5f);
        ELicon2.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width / 2.19f, Screen.width / 12);
        ELicon2.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, scrollBarSongs.sizeDelta.y / 9.5f, Screen.width / 10);
        ELicon3.fontSize = (int)(Screen.width / 7.8f);
        ELicon3.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, Screen.width / 3.1f, Screen.width / 10);
        ELicon3.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, scrollBarSongs.sizeDelta.y / 13.8f, Screen.width / 10);
        ELmessage.fontSize = (int)(Screen.width / 23f);
        ELmessage.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width / 10.1f, Screen.width * 0.8f);
        ELmessage.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, scrollBarSongs.sizeDelta.y / 4.0f, Screen.width / 10);
        ELmessage.text = LocalizationText.GetText("empylikes");
        emptyLikes.gameObject.SetActive(false);

        emptyExclusives.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, scrollBarSongs.sizeDelta.x);
        emptyExclusives.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, scrollBarSongs.sizeDelta.y);
        // Centres the icon: the left inset is half the screen minus half the icon's size of 20% of
        // the width, for example 540 - 108 = 432 on a 1080-wide screen.
        EEicon.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width / 2 - (Screen.width * 0.2f / 2), Screen.width * 0.2f);
        EEicon.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, scrollBarSongs.sizeDelta.y * 0.07f, Screen.width * 0.2f);
        EEmessage1.fontSize = (int)(Screen.width / 21f);
        EEmessage1.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width / 10.1f, Screen.width * 0.8f);
        EEmessage1.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, scrollBarSongs.sizeDelta.y / 3.65f, Screen.width / 10);
        EEmessage1.text = LocalizationText.GetText("emptyexclusive1");
        EEmessage2.fontSize = (int)(Screen.width / 21f);
        EEmessage2.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width / 10.1f, Screen.width * 0.8f);
        EEmessage2.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, scrollBarSongs.sizeDelta.y / 2.4f, Screen.width / 10);
        EEmessage2.text = LocalizationText.GetText("emptyexclusive2");
        emptyExclusives.gameObject.SetActive(false);

        // Loaded before any of the queries below, getUnlockSongs and the listings.
        DBFacade.Instance.loadDB();

        // Example: a scroll area 1000 high gives artist rows of about 142.9, a song template
        // height of about 23.8 and separators of about 59.5.
        artistRowHeight = scrollBarSongs.sizeDelta.y / 7.0f;
        songHeight = artistRowHeight / 6.0f;
        separatorHeight = artistRowHeight / 2.4f;
        artistCell.transform.localScale = Vector3.one;
        artistCell.setupCell(new Vector2(containerSong.sizeDelta.x, artistRowHeight));
        songCell.setupCell(new Vector2(containerSong.sizeDelta.x, songHeight));
        songCell.transform.localScale = Vector3.one;



        // Must exist before showSongs runs, because release iterates it.
        rows = new List<GameObject>();

        int unlockedSongs = DBFacade.Instance.getUnlockSongs();
        // With fewer than three unlocked songs, a full-screen begin message is laid out and stays
        // visible until hideMessage. Otherwise it is hidden at once.
        if (unlockedSongs < 3)
        {
            beginMessage.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, Screen.width);
            beginMessage.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, Screen.height);
            beginTextButton.fontSize = (int)((float)Screen.width / 17);
            beginTextButton.text = LocalizationText.GetText("gotit");
            buttonBeginMessage.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width / 2 - (Screen.width * 0.8f / 2), Screen.width * 0.8f);
            buttonBeginMessage.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height * 0.14f, Screen.height * 0.07f);
            // The shadow copies only the button's size, not its position.
            buttonBeginShadowMessage.sizeDelta = buttonBeginMessage.sizeDelta;
            beginTextMessage.fontSize = (int)((float)Screen.width / 17);
            beginTextMessage.text = LocalizationText.GetText("emptyMessage");
            beginTextMessage.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width / 8f, Screen.width * 0.8f);
            beginTextMessage.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height / 4.2f, Screen.height * 0.3f);
        } else
        {
            beginMessage.gameObject.SetActive(false);
        }

        // Opens on the all-songs tab.
        showSongs();
        HUD.Instance.hidePauseButton();
        HUD.Instance.playBackgroundMusic(true);
        HUD.Instance.showHeader(GameSection.QuickMatch, true, true);
        HUD.Instance.hideWinView();
        // Fetched after the first listing is built. selectSong depends on it, so it needs Start to
        // have finished.
        audioSource = GetComponent<AudioSource>();
    }


    public void selectSong(string songID)
    {
        // songID must parse as an integer. int.Parse throws FormatException otherwise, and then
        // neither the level load nor the sound happens.
        GameManager.Instance.loadLevel("Game", int.Parse(songID));
        audioSource.Play();
    }


    public void showSongs()
    {
        emptyLikes.gameObject.SetActive(false);
        emptyExclusives.gameObject.SetActive(false);
        // The vector's components are the alpha values of the three tab backgrounds, so (1,0,0)
        // fills only the first tab.
        release(new Vector3(1, 0, 0), buttonText, Color.white, Color.white);
        showSongs(DBFacade.Instance.getArtistsUnlocked());
    }


    public void showExclusives()
    {
        emptyLikes.gameObject.SetActive(false);
        release(new Vector3(0, 0, 1), Color.white, Color.white, buttonText);
        Artist[] artists = DBFacade.Instance.getArtistsExclusive();
        // With no exclusive artists, the empty panel is shown and the templates that release
        // reactivated are hidden again. containerSong keeps the height of the previous listing.
        if (artists.Length > 0)
        {
            emptyExclusives.gameObject.SetActive(false);
            showSongs(artists, true);    
        } else
        {
            emptyExclusives.gameObject.SetActive(true);
            artistCell.transform.gameObject.SetActive(false);
            songCell.gameObject.SetActive(false);
            separatorCell.transform.gameObject.SetActive(false);
        }
    }


    public void showFavorites()
    {
        emptyExclusives.gameObject.SetActive(false);
        release(new Vector3(0, 1, 0), Color.white, buttonText, Color.white);

        // Each entry carries an artist and a songs list. Grouping looks only at the previous
        // entry, so entries share a separator only when they are adjacent.
        FavoriteView[] favoritos = DBFacade.Instance.getFavorites();


        int posiSong = 0;
        int posiSeparator = 0;
        // '_' starts the comparison, so the first artist opens a group unless its name begins with
        // '_'. The test is case-sensitive, while the separator shows the letter upper-cased.
        char letterSeparator = '_';
        if (favoritos.Length > 0)
        {
            for (int i = 0; i < favoritos.Length; i++)
            {
                // An empty artist name throws IndexOutOfRangeException here.
                if (letterSeparator != favoritos[i].artist.name.ToCharArray()[0])
                {
                    letterSeparator = favoritos[i].artist.name.ToCharArray()[0];
                    SeparatorCell separator = Instantiate(separatorCell.gameObject, containerSong).GetComponent<SeparatorCell>();
                    separator.loadCell(letterSeparator, new Vector2(containerSong.sizeDelta.x, separatorHeight));
                    RectTransform rtSeparator = separator.GetComponent<RectTransform>();
                    rtSeparator.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, containerSong.sizeDelta.x);
                    // Top offset = artist rows before this one (i) + song rows placed so far
                    // (posiSong) + separator slots so far (posiSeparator).
                    rtSeparator.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, artistRowHeight * i + artistRowHeight * posiSong + separatorHeight * posiSeparator, separatorHeight);
                    rtSeparator.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, containerSong.sizeDelta.x);
                    posiSeparator++;
                    rows.Add(separator.gameObject);
                }
                else
                {
                    // A slot is counted even when no separator is drawn. Trace: Abba with 2 songs
                    // gets its separator at 0, its artist row at sepH and songs at artH+sepH and
                    // 2artH+sepH. Adele, with the same letter, gets no separator and sits at
                    // 3artH+2sepH, one sepH below the previous song's bottom.
                    posiSeparator++;
                }


                ArtistCell artist = Instantiate(artistCell.gameObject, containerSong).GetComponent<ArtistCell>();
                // loadCell is a coroutine, so the artist content fills in over later frames while
                // the row is positioned at once.
                StartCoroutine(artist.loadCell(favoritos[i].artist, new Vector2(containerSong.sizeDelta.x, artistRowHeight)));
                RectTransform rtArtist = artist.GetComponent<RectTransform>();
                rtArtist.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, containerSong.sizeDelta.x);
                rtArtist.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, artistRowHeight * i + artistRowHeight * posiSong + separatorHeight * posiSeparator, artistRowHeight);
                rtArtist.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, containerSong.sizeDelta.x);
                rows.Add(artist.gameObject);


                Song[] songs = favoritos[i].songs.ToArray();
                for (int j = 0; j < songs.Length; j++)
                {
                    SongCellQ song = Instantiate(songCell.gameObject, containerSong).GetComponent<SongCellQ>();
                    song.loadCell(songs[j], new Vector2(containerSong.sizeDelta.x, artistRowHeight), true);
                    RectTransform rtSong = song.GetComponent<RectTransform>();
                    rtSong.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, containerSong.sizeDelta.x);
                    // Uses i + 1 because the artist row sits above its songs; each song row is
                    // artistRowHeight tall.
                    rtSong.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, artistRowHeight * (i + 1) + artistRowHeight * posiSong + separatorHeight * posiSeparator, artistRowHeight);
                    rtSong.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, containerSong.sizeDelta.x);
                    posiSong++;
                    rows.Add(song.gameObject);
                }
            }

            // The container height equals the bottom of the last row: all artist rows, all song
            // rows and one separator slot per artist.
            containerSong.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (artistRowHeight * favoritos.Length) + (artistRowHeight * posiSong) + (separatorHeight * posiSeparator));
        } else
        {
            emptyLikes.gameObject.SetActive(true);
            // Empty case: the container shrinks to half the scroll area, and the templates are
            // hidden here because the return skips the lines below.
            containerSong.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, scrollBarSongs.sizeDelta.y / 2.0f);
            artistCell.transform.gameObject.SetActive(false);
            songCell.gameObject.SetActive(false);
            separatorCell.transform.gameObject.SetActive(false);
            return;
        }
        artistCell.transform.gameObject.SetActive(false);
        songCell.gameObject.SetActive(false);
        separatorCell.transform.gameObject.SetActive(false);
    }


    /// <summary>
    /// Same grouping and offset arithmetic as showFavorites, but songs come from a per-artist query
    /// (the exclusive one when isExclusive is set) and are loaded with false instead of true. An
    /// empty artists array gives a container height of 0.
    /// </summary>
    private void showSongs(Artist[] artists, bool isExclusive = false)
    {
        int posiSong = 0;
        int posiSeparator = 0;
        char letterSeparator = '_';
        for (int i = 0; i < artists.Length; i++)
        {
            if (letterSeparator != artists[i].name.ToCharArray()[0])
            {
                letterSeparator = artists[i].name.ToCharArray()[0];
                SeparatorCell separator = Instantiate(separatorCell.gameObject, containerSong).GetComponent<SeparatorCell>();
                separator.loadCell(letterSeparator, new Vector2(containerSong.sizeDelta.x, separatorHeight));
                RectTransform rtSeparator = separator.GetComponent<RectTransform>();
                rtSeparator.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, containerSong.sizeDelta.x);
                rtSeparator.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, artistRowHeight * i + artistRowHeight * posiSong + separatorHeight * posiSeparator, separatorHeight);
                rtSeparator.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, containerSong.sizeDelta.x);
                posiSeparator++;
                rows.Add(separator.gameObject);
            }
            else
            {
                posiSeparator++;
            }


            ArtistCell artist = Instantiate(artistCell.gameObject, containerSong).GetComponent<ArtistCell>();
            StartCoroutine(artist.loadCell(artists[i], new Vector2(containerSong.sizeDelta.x, artistRowHeight)));
            RectTransform rtArtist = artist.GetComponent<RectTransform>();
            rtArtist.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, containerSong.sizeDelta.x);
            rtArtist.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, artistRowHeight * i + artistRowHeight * posiSong + separatorHeight * posiSeparator, artistRowHeight);
            rtArtist.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, containerSong.sizeDelta.x);
            rows.Add(artist.gameObject);

            Song[] songs;
            if (!isExclusive) { 
                songs = DBFacade.Instance.getSongsArtist(artists[i].id);
            } else {
                songs = DBFacade.Instance.getSongsArtistExclusive(artists[i].id);   
            }
            for (int j = 0; j < songs.Length; j++)
            {
                SongCellQ song = Instantiate(songCell.gameObject, containerSong).GetComponent<SongCellQ>();
                song.loadCell(songs[j], new Vector2(containerSong.sizeDelta.x, artistRowHeight), false);
                RectTransform rtSong = song.GetComponent<RectTransform>();
                rtSong.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, containerSong.sizeDelta.x);
                rtSong.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, artistRowHeight * (i + 1) + artistRowHeight * posiSong + separatorHeight * posiSeparator, artistRowHeight);
                rtSong.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, containerSong.sizeDelta.x);
                posiSong++;
                rows.Add(song.gameObject);
            }
        }

        containerSong.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (artistRowHeight * artists.Length) + (artistRowHeight * posiSong) + (separatorHeight * posiSeparator));
        // Templates are hidden last; release reactivates them before the next build.
        artistCell.transform.gameObject.SetActive(false);
        songCell.gameObject.SetActive(false);
        separatorCell.transform.gameObject.SetActive(false);
    }


    /// <summary>
    /// Runs before every rebuild. It sets label colours and tab alphas, destroys the previous rows
    /// (Unity removes them at the end of the frame) and reactivates the templates, because a clone
    /// of an inactive template would start inactive.
    /// </summary>
    private void release(Vector3 newColor, Color buttonColor1, Color buttonColor2, Color buttonColor3)
    {
        buttonText1.color = buttonColor1;
        buttonText2.color = buttonColor2;
        buttonText3.color = buttonColor3;
        button1.color = new Color(backgroundButton.r, backgroundButton.g, backgroundButton.b, newColor.x);
        button2.color = new Color(backgroundButton.r, backgroundButton.g, backgroundButton.b, newColor.y);
        button3.color = new Color(backgroundButton.r, backgroundButton.g, backgroundButton.b, newColor.z);


        if (rows.Count > 0)
        {
            foreach (GameObject row in rows)
            {
                Destroy(row);
            }
            rows.Clear();
        }


        artistCell.transform.gameObject.SetActive(true);
        songCell.gameObject.SetActive(true);
        separatorCell.transform.gameObject.SetActive(true);
    }


    /// <summary>
    /// Dismisses the begin message laid out in Start.
    /// </summary>
    public void hideMessage()
    {
        beginMessage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Switches the header to the play section and opens the HUD play view for the given cell,
    /// without loading a level.
    /// </summary>
    public void loadSong(SongCellQ cell)
    {
        HUD.Instance.showHeader(GameSection.QuickMatchPlay, false, false);
        HUD.Instance.showPlay(cell, GameSection.GameQuickMatch);
    }

}
