// Job 10: concerts. City discs (swipe, locked city, complete count), a city's concert discs, a concert's five
// songs, a song -> its card -> play in concert mode, whose exit (job 8) brings the gallery back at that
// concert; back at every level.
using System.Linq;
using UnityEngine;
using Xunit;

public class ConcertTests
{
    const string Content = "hudConcertContent/scrollRectSongs/scrollBarSongs/containerSong/";
    // Swipes on the disc carousels: to the next disc and back.
    const string Next = "touch 900 960 Began\ntouch 200 960 Ended\nwait 1";
    const string Back = "touch 200 960 Began\ntouch 900 960 Ended\nwait 1";
    // A swipe to the next disc over several frames, released where the finger last moved.
    const string Drag = "touch 900 960 Began\ntouch 550 960 Moved\ntouch 200 960 Moved\ntouch 200 960 Ended\nwait 1";

    static string[] SongNames(string[] shown)
    {
        return shown.Where(l => l.Contains("/songName: ")).Select(l => l.Substring(l.IndexOf(": ") + 2)).ToArray();
    }

    // The disc in view is centred on the screen, and the carousel's container keeps its layout height.
    static void AssertCentred(SpriteRenderer discImage, RectTransform container)
    {
        Assert.Equal(Camera.main.transform.position.x, discImage.transform.position.x, 2);
        Assert.Equal(0f, container.localPosition.y);
    }

    [Fact]
    public void CitiesConcertsSongsAndCard()
    {
        Session s = Harness.LaunchHome();
        s.Run("click buttonConciert", "wait 3");
        string[] shown = s.Show("Gallery");
        Assert.Contains("galleryTitle: Concerts", shown);
        Assert.Contains("hudCity/scrollRect/scrollBar/container/discCity(Clone)/titleDisc: Port Azure", shown);
        Assert.Contains("hudCity/scrollRect/scrollBar/container/discCity(Clone)/titleDisc: Mount Ember", shown);
        Assert.Contains("hudCity/scrollRect/scrollBar/container/discCity(Clone)/completeText: 0/2", shown);

        // A swipe brings Mount Ember into view (its complete count shows); it is locked, so a tap does
        // nothing. A swipe back returns to Port Azure.
        Assert.Contains("discCity(Clone)/completeText: 0/1", s.Run(Drag, "show hudCity"));
        HUDCity cities = GameObject.Find("hudCity").GetComponent<HUDCity>();
        AssertCentred(cities.container.gameObject.GetComponentsInChildren<DiscCity>()[1].discImage, cities.container);
        s.Run("click discCity(Clone)#2", "wait 2");
        Assert.Equal(GameSection.ConcertCity, HUD.Instance.getSection());
        Assert.Contains("discCity(Clone)/completeText: 0/2", s.Run(Back, "show hudCity"));

        // Port Azure -> its concerts: Opening Night; a swipe brings Second Stage (locked: the lock message),
        // another the last, "soon" disc, which a tap doesn't open; swipes back.
        s.Run("click discCity(Clone)#1", "wait 2");
        Assert.Equal(GameSection.Concerts, HUD.Instance.getSection());
        Assert.Contains("concertTitle: Opening Night", s.Run("show hudConcert"));
        string o = s.Run(Drag, "show hudConcert");
        Assert.Contains("concertTitle: Second Stage", o);
        Assert.Contains("lockMessage: Complete the previous concert to unlock", o);
        Assert.Contains("concertTitle: Coming soon", s.Run(Next, "show hudConcert", "click discConcert(Clone)#3", "wait 2"));
        Assert.Equal(GameSection.Concerts, HUD.Instance.getSection());
        HUDConcert concerts = GameObject.Find("hudConcert").GetComponent<HUDConcert>();
        AssertCentred(concerts.container.gameObject.GetComponentsInChildren<DiscConcert>()[2].discImage, concerts.container);
        Assert.Contains("concertTitle: Opening Night", s.Run(Back, Back, "show hudConcert"));

        // Opening Night -> its five songs, each with artist and duration.
        s.Run("click discConcert(Clone)#1", "wait 3");
        Assert.Equal(GameSection.ConcertDetail, HUD.Instance.getSection());
        string[] rows = s.Show("hudConcertContent");
        string[] songs = { "Morning Light", "A Very Long Song Title That Never Fits On The Card", "Harbor Lights",
            "City Pulse", "Quiet River" };
        Assert.Equal(songs, SongNames(rows));
        Assert.Contains("scrollRectSongs/scrollBarSongs/containerSong/songCell(Clone)/artistName: Andes Brass", rows);
        Assert.Contains("scrollRectSongs/scrollBarSongs/containerSong/songCell(Clone)/duration: (0:12)", rows);
        Assert.Equal(5, rows.Count(l => l.EndsWith("/stars: \uF006\uF006\uF006\uF006\uF006")));

        // A song -> its card, with the row's picture.
        s.Run("click " + Content + "songCell(Clone)#2", "wait 2");
        Assert.Equal(GameSection.ConcertPlay, HUD.Instance.getSection());
        string[] card = s.Show("hudPlay/songCell");
        Assert.Contains("artistName: Andes Brass", card);
        Assert.Contains("duration: (0:12)", card);
        Assert.Contains(card, l => l.StartsWith("songTitle: A Very") && l.EndsWith("..."));
        SongCell cell = GameObject.Find("hudConcertContent").GetComponentsInChildren<SongCell>()
            .First(c => c.currentSong.id == 2);
        Assert.NotNull(cell.artistImage.sprite);
        Assert.Same(cell.artistImage.sprite, HUD.Instance.hudPlay.artistImage.sprite);

        // Back to the songs: the rows show the best match's stars again (7 of the 8 easy notes: four stars).
        DBFacade.Instance.saveMatch(new Match { song_id = 2, score = 100, combo = 3, notes = 7, difficulty = 1 });
        s.Run("click menuButton", "wait 2");
        Assert.Equal(GameSection.ConcertDetail, HUD.Instance.getSection());
        Assert.Equal("\uF005\uF005\uF005\uF005\uF006", cell.stars.text);

        // Play from the card in concert mode, then pause and exit: the gallery comes back at this concert.
        Assert.Contains("GameManager: start song 2", s.Run("click " + Content + "songCell(Clone)#2", "wait 2",
            "click hudPlay/buttonPlay", "wait 3"));
        Assert.Equal(GameSection.GameConcert, HUD.Instance.getSection());
        s.Run("click pauseButton", "wait 0.5", "click exitButton", "wait 0.5", "click okExitButton", "wait 3");
        Assert.Equal(GameSection.ConcertDetail, HUD.Instance.getSection());
        shown = s.Show("Gallery");
        Assert.Contains("galleryTitle: Port Azure", shown);
        Assert.Equal(songs, SongNames(shown));

        // Back to the concerts, the cities, and Home.
        s.Run("click menuButton", "wait 2");
        Assert.Equal(GameSection.Concerts, HUD.Instance.getSection());
        s.Run("click menuButton", "wait 2");
        Assert.Equal(GameSection.ConcertCity, HUD.Instance.getSection());
        s.Run("click menuButton", "wait 2");
        Assert.NotNull(GameObject.Find("Home"));
        s.AssertNoErrors();
    }
}
