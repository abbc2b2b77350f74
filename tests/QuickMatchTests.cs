// Jobs 4 and 5: the quick-match list (All, Favorites, Exclusives tabs: letter separators, artist rows, song
// rows, the empty notices, the first-time hint) and the song card opened from a song row (title, artist,
// duration, best score and stars, like, difficulty tabs, links).
using System.Linq;
using UnityEngine;
using Xunit;

public class QuickMatchTests
{
    const string NoStars = "\uF006\uF006\uF006\uF006\uF006";

    [Fact]
    public void TabsShowSeparatorsArtistsAndSongs()
    {
        Session s = Harness.LaunchHome();
        s.Run("click buttonPlay", "wait 2");
        string[] rows = s.Show("containerSong");
        // All: artists by name under their first letters, each followed by its songs.
        Assert.Equal(new[] {
            "separatorCell(Clone)/title: A",
            "artistCell(Clone)/artistName: Andes Brass",
            "songCell(Clone)/songName: A Very Long Song Title That Never Fits On The Card",
            "artistCell(Clone)/artistName: Aurora Vale",
            "songCell(Clone)/songName: Echoes",
            "songCell(Clone)/songName: Morning Light",
            "separatorCell(Clone)/title: N",
            "artistCell(Clone)/artistName: Neon Coast",
            "songCell(Clone)/songName: City Pulse",
            "songCell(Clone)/songName: Harbor Lights",
            "separatorCell(Clone)/title: S",
            "artistCell(Clone)/artistName: Silver Tides",
            "songCell(Clone)/songName: Quiet River",
        }, rows.Where(r => r.Contains("/title:") || r.Contains("/artistName:") || r.Contains("/songName:")));
        Assert.Contains("songCell(Clone)/stars: " + NoStars, rows);
        // The artist rows carry the artist's photo, loaded from the data folder.
        ArtistCell artist = GameObject.Find("artistCell(Clone)").GetComponent<ArtistCell>();
        Assert.NotNull(artist.artistImage.sprite);

        // The first-time hint and its "got it".
        Assert.Contains("buttonBeginMessage/beginTextButton: Got it!", s.Show("beginMessage"));
        s.Run("click buttonBeginMessage");
        Assert.Null(GameObject.Find("beginMessage"));

        // Favorites: the empty notice, until a song is liked on its card.
        s.Run("click QuickMatch/menuPanel/button2", "wait 0.1");
        Assert.Contains(s.Show("emptyLikes"), l => l.StartsWith("ELmessage: "));
        Assert.Empty(s.Show("containerSong"));
        s.Run("click QuickMatch/menuPanel/button1", "wait 0.1", "click containerSong/songCell(Clone)#3", "wait 1.5",
            "click hudPlay/buttonLike", "click menuButton", "wait 1", "click QuickMatch/menuPanel/button2", "wait 0.1");
        Assert.Null(GameObject.Find("emptyLikes"));
        rows = s.Show("containerSong");
        Assert.Contains("separatorCell(Clone)/title: A", rows);
        Assert.Contains("artistCell(Clone)/artistName: Aurora Vale", rows);
        Assert.Contains("songCell(Clone)/songName: Morning Light", rows);
        Assert.Contains("songCell(Clone)/like: \uF004", rows);
        Assert.Equal(1, rows.Count(r => r.Contains("/songName:")));

        // Exclusives: the only exclusive song is still locked, so the notice shows.
        s.Run("click QuickMatch/menuPanel/button3", "wait 0.1");
        Assert.Contains(s.Show("emptyExclusives"), l => l.StartsWith("EEmessage1: "));
        Assert.Empty(s.Show("containerSong"));
        s.AssertNoErrors();
    }

    [Fact]
    public void SongRowOpensTheSongCard()
    {
        Session s = Harness.LaunchHome();
        DBFacade.Instance.saveMatch(new Match { song_id = 1, score = 240, combo = 8, notes = 8, difficulty = 1 });
        s.Run("click buttonPlay", "wait 2", "click containerSong/songCell(Clone)#1", "wait 1.5");
        Assert.Equal(GameSection.QuickMatchPlay, HUD.Instance.getSection());
        string[] card = s.Show("hudPlay/songCell");
        string title = card.Single(l => l.StartsWith("songTitle: ")).Substring("songTitle: ".Length);
        Assert.EndsWith("...", title);
        Assert.StartsWith("A Very", title);
        Assert.True(title.Length < "A Very Long Song Title That Never Fits On The Card".Length);
        Assert.Contains("artistName: Andes Brass", card);
        Assert.Contains("duration: (0:12)", card);
        Assert.Contains("stars: " + NoStars, card);

        // Back through the header, then another row: a short title stays whole.
        s.Run("click menuButton", "wait 1");
        Assert.Equal(GameSection.QuickMatch, HUD.Instance.getSection());
        s.Run("click containerSong/songCell(Clone)#3", "wait 1.5");
        card = s.Show("hudPlay/songCell");
        Assert.Contains("songTitle: Morning Light", card);
        Assert.Contains("artistName: Aurora Vale", card);
        // The best match: its score and stars (8 of the easy chart's 8 notes).
        Assert.Contains("points: 240", card);
        Assert.Contains("stars: \uF005\uF005\uF005\uF005\uF005", card);

        // The like toggles and is stored; the difficulty tab is stored; the links open their URLs.
        Assert.Contains("buttonLike/like: \uF004", s.Run("click hudPlay/buttonLike", "show hudPlay/songCell"));
        Assert.True(DBFacade.Instance.checkLike(1));
        Assert.Contains("buttonLike/like: \uF08A", s.Run("click hudPlay/buttonLike", "show hudPlay/songCell"));
        Assert.False(DBFacade.Instance.checkLike(1));
        s.Run("click hudPlay/button3");
        Assert.Equal(3, PlayerPrefs.GetInt("difficult"));
        Assert.Contains("OpenURL https://example.com/spotify/song1", s.Run("click hudPlay/spotify"));
        Assert.Contains("OpenURL https://example.com/youtube/song1", s.Run("click hudPlay/youtube"));
        s.AssertNoErrors();
    }
}
