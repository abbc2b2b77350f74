// Job 10: concerts. City discs (swipe, locked city, complete count), a city's concert discs, a concert's five
// songs, a song -> its card; back at every level.
using System.Linq;
using UnityEngine;
using Xunit;

public class ConcertTests
{
    const string Content = "hudConcertContent/scrollRectSongs/scrollBarSongs/containerSong/";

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
        Assert.Contains("discCity(Clone)/completeText: 0/1", s.Run("touch 900 960 Began", "touch 200 960 Ended", "wait 1", "show hudCity"));
        s.Run("click discCity(Clone)#2", "wait 2");
        Assert.Equal(GameSection.ConcertCity, HUD.Instance.getSection());
        Assert.Contains("discCity(Clone)/completeText: 0/2", s.Run("touch 200 960 Began", "touch 900 960 Ended", "wait 1", "show hudCity"));

        // Port Azure -> its concerts: Opening Night open, Second Stage locked, and the "soon" disc.
        s.Run("click discCity(Clone)#1", "wait 2");
        Assert.Equal(GameSection.Concerts, HUD.Instance.getSection());
        Assert.Contains(s.Show("hudConcert"), l => l.EndsWith("lockMessage: Complete the previous concert to unlock"));

        // Opening Night -> its five songs, each with artist and duration.
        s.Run("click discConcert(Clone)#1", "wait 3");
        Assert.Equal(GameSection.ConcertDetail, HUD.Instance.getSection());
        string[] rows = s.Show("hudConcertContent");
        Assert.Equal(new[] { "Morning Light", "A Very Long Song Title That Never Fits On The Card", "Harbor Lights",
            "City Pulse", "Quiet River" }, rows.Where(l => l.Contains("/songName: ")).Select(l => l.Substring(l.IndexOf(": ") + 2)));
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

        // Back to the concerts, the cities, and Home.
        s.Run("click menuButton", "wait 2");
        Assert.Equal(GameSection.Concerts, HUD.Instance.getSection());
        s.Run("click menuButton", "wait 2");
        Assert.Equal(GameSection.ConcertCity, HUD.Instance.getSection());
        s.Run("click menuButton", "wait 2");
        Assert.NotNull(GameObject.Find("Home"));
        Assert.DoesNotContain("error:", s.Output);
    }
}
