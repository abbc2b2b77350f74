using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// DBFacade's rules, and the jobs of the content update (2), quick-match lists (4), song card (5), saved
// match (9) and profile (12), run from the start through the example (Harness, HARNESS.md).
public class DBFacadeTests
{
    // Runs frames until the output holds the text (at most the given seconds); returns the output.
    static string WaitFor(Session s, string text, float seconds)
    {
        string output = string.Empty;
        for (float t = 0; t < seconds && !output.Contains(text); t += 0.05f)
        {
            output += s.Run("wait 0.05");
        }
        Assert.Contains(text, output);
        return output;
    }

    static void Before(string output, params string[] texts)
    {
        for (int i = 1; i < texts.Length; i++)
        {
            Assert.True(output.IndexOf(texts[i - 1]) >= 0 && output.IndexOf(texts[i - 1]) < output.IndexOf(texts[i]), texts[i - 1] + " before " + texts[i]);
        }
    }

    [Fact]
    public void RulesOfConcertsLikesFavouritesAndBestMatch()
    {
        Harness.LaunchHome();
        DBFacade db = DBFacade.Instance;
        Assert.True(db.checkConcert(db.getConcert(1)));
        Assert.False(db.checkConcert(db.getConcert(2)));
        Assert.Equal(new[] { 0, 1 }, db.getCities().Select(c => c.unlock));

        Assert.True(db.setLike(6) && db.setLike(1) && db.setLike(4) && db.setLike(3) && db.setLike(3));
        Assert.False(db.checkLike(3));
        FavoriteView[] favorites = db.getFavorites();
        Assert.Equal(new[] { "Aurora Vale", "Neon Coast" }, favorites.Select(f => f.artist.name));
        Assert.Equal(new[] { "Echoes", "Morning Light" }, favorites[0].songs.Select(s => s.name));

        Assert.Equal(0, db.getMaxScoreSong(1).score);
        foreach (int id in new[] { 1, 2, 3, 4, 5 })
        {
            db.saveMatch(new Match { song_id = id, score = 100 * id, notes = 2, difficulty = 1 });
        }
        db.saveMatch(new Match { song_id = 1, score = 50, notes = 8, difficulty = 3 });
        Assert.Equal(100, db.getMaxScoreSong(1).score);
        Assert.Equal(1, db.getMaxScoreSong(1).difficulty);
        Assert.Equal(1500, db.getTotalPoints());
        Assert.Equal(5, db.getTotalPlayedSongs());
        Assert.True(db.checkConcert(db.getConcert(2)));
        Assert.Equal(1, db.getCompleteConcerts(1));
        Assert.Equal(2, db.getTotalConcerts(1));

        Assert.Empty(db.getArtistsExclusive());
        Assert.True(db.unlockSong(7));
        Assert.False(db.unlockSong(7));
        Assert.Equal("Hidden Track", db.getSongsArtistExclusive(db.getArtistsExclusive().Single().id).Single().name);
        Assert.Equal(1, db.getUnlockSongs());
    }

    [Fact]
    public void Job2_FirstLaunchFetchesTheServersContent()
    {
        Session s = Harness.LaunchHome();
        DBFacade db = DBFacade.Instance;
        Song song = db.getSong(2);
        Assert.Equal("A Very Long Song Title That Never Fits On The Card", song.name);
        Assert.Equal("0.12", song.time);
        Assert.Equal(120f, song.tempo);
        Assert.Equal(Path.Combine(s.DataDir, "song2_hard.mid"), song.midi_hard);
        Assert.True(File.Exists(song.midi_easy) && File.Exists(song.midi_normal) && File.Exists(song.midi_hard));
        Assert.True(File.Exists(db.getArtist(1).photo) && File.Exists(db.getCities()[0].photo));
        Assert.Equal(12, song.getTotalNotes(2));
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, db.getConcert(1).song_ids);

        string concerts = s.Run("click buttonConciert", "wait 3", "show Gallery");
        Before(concerts, "Port Azure", "Mount Ember");

        // A first launch with the tutorial already seen: the update runs behind the loading screen,
        // then Home starts (its ad banner shows).
        Session first = Harness.Launch();
        PlayerPrefs.SetInt("tutorial", 1);
        Assert.Contains("loadingText: Updating content...", first.Run("wait 8.1", "show loadingScreen"));
        first.Run("wait 3");
        Assert.Null(GameObject.Find("loadingScreen"));
        Assert.NotNull(GameObject.Find("buttonAds"));
        Assert.Equal(6, DBFacade.Instance.getTotalUnlockedSongs());

        // Server down: the update still ends and Home starts, with no content.
        Session offline = Harness.Launch();
        PlayerPrefs.SetInt("tutorial", 1);
        DBFacade.Instance.serverURL = "http://127.0.0.1:1/";
        offline.Run("wait 9");
        Assert.Null(GameObject.Find("loadingScreen"));
        Assert.NotNull(GameObject.Find("buttonAds"));
        Assert.Empty(DBFacade.Instance.getCities());
    }

    [Fact]
    public void Job4_QuickMatchLists()
    {
        Session s = Harness.LaunchHome();
        string all = s.Run("click buttonPlay", "wait 3", "show QuickMatch");
        Assert.Contains(": Got it!", all);
        Before(all, "Andes Brass", "A Very Long", "Aurora Vale", "Echoes", "Morning Light", "Neon Coast", "City Pulse",
            "Harbor Lights", "Silver Tides", "Quiet River");
        Assert.DoesNotContain("Hidden Track", all);
        Assert.DoesNotContain("Encore", all);
        Assert.DoesNotContain(": Got it!", s.Run("click buttonBeginMessage", "wait 0.2", "show QuickMatch"));

        Assert.Contains(": No favorites yet", s.Run("click QuickMatch/button2", "wait 0.2", "show QuickMatch"));
        Assert.Contains(": No exclusive songs yet", s.Run("click QuickMatch/button3", "wait 0.2", "show QuickMatch"));
        DBFacade.Instance.setLike(3);
        string favorites = s.Run("click QuickMatch/button2", "wait 0.2", "show containerSong");
        Assert.Contains("Neon Coast", favorites);
        Assert.Contains("Harbor Lights", favorites);
        Assert.DoesNotContain("Morning Light", favorites);
    }

    [Fact]
    public void Job5_SongCardLikeAndBestScore()
    {
        Session s = Harness.LaunchHome();
        DBFacade.Instance.saveMatch(new Match { song_id = 1, score = 240, combo = 8, notes = 8, difficulty = 1 });
        s.Run("click buttonPlay", "wait 3");
        // All tab rows: A Very Long..., Echoes, Morning Light...
        string card = s.Run("click songCell(Clone)#3", "wait 2", "show hudPlay");
        Assert.Contains("Morning Light", card);
        Assert.Contains("Aurora Vale", card);
        Assert.Contains("(0:12)", card);
        Assert.Contains(": 240", card);
        Assert.Contains("\uF005\uF005\uF005\uF005\uF005", card);
        Assert.Contains("\uF08A", card);

        Assert.Contains("\uF004", s.Run("click buttonLike", "show hudPlay"));
        Assert.True(DBFacade.Instance.checkLike(1));
        Assert.Contains("\uF08A", s.Run("click buttonLike", "show hudPlay"));
        Assert.False(DBFacade.Instance.checkLike(1));
    }

    [Fact]
    public void Job9_SavedMatchShowsOnTheCardAndTheProfile()
    {
        Session s = Harness.LaunchHome();
        s.Run("click profileButton", "wait 1", "click fbButton", "wait 2", "click closeButton", "wait 1");
        s.Run("click buttonPlay", "wait 3", "click songCell(Clone)#3", "wait 2", "click hudPlay/buttonPlay");
        WaitFor(s, "GameManager: start song 1", 10);
        // Easy chart: lanes 0, 1, 2 on their buttons 3, 4 and 5 s after the start line (the third a super note).
        s.Run("wait 1.95");
        foreach (int x in new[] { 180, 540, 900 })
        {
            s.Run("wait 0.966", "touch " + x + " 300 Began", "touch " + x + " 300 Ended");
        }
        string finish = s.Run("wait 9");
        Assert.Contains("notes 3/8", finish);
        int score = DBFacade.Instance.getMaxScoreSong(1).score;
        Assert.True(score > 0);

        string card = s.Run("click hudWin/continueButton", "wait 3", "click songCell(Clone)#3", "wait 2", "show hudPlay");
        Assert.Contains(": " + score, card);
        string profile = s.Run("click profileButton", "wait 2", "show hudProfile");
        Assert.Contains("totalPlayedSongs: 1", profile);
        Assert.Contains("points: " + score + " Points", profile);
    }

    [Fact]
    public void Job12_ProfileLoginFriendsLogoutAndCancelledLogin()
    {
        Session s = Harness.LaunchHome();
        Assert.Contains("Sign in with Facebook", s.Run("click profileButton", "wait 1", "show hudProfile"));

        Environment.SetEnvironmentVariable("FACEBOOK_LOGIN_CANCEL", "1");
        try
        {
            Assert.Contains("Sign in with Facebook", s.Run("click fbButton", "wait 1", "show hudProfile"));
            Assert.Null(DBFacade.Instance.getUser());
        }
        finally
        {
            Environment.SetEnvironmentVariable("FACEBOOK_LOGIN_CANCEL", null);
        }

        string profile = s.Run("click fbButton", "wait 2", "show hudProfile");
        Assert.Contains("userName: Jamie Fields", profile);
        Assert.Contains("points: 0 Points", profile);
        Assert.Contains("rank: 5", profile);
        Assert.Contains("totalUnlokedSongs: 6", profile);
        Assert.Contains("totalPlayedSongs: 0", profile);
        Assert.Contains("totalFriends: 3", profile);

        string friends = s.Run("click hudProfile/button2", "wait 1", "show containerFriends");
        Before(friends, "Maria Lopez", "Alexandra Mo...", "Ken Ito");
        Assert.Contains("3600 Puntos", friends);
        Assert.Contains("Nivel 4", friends);
        Assert.Contains("FB.AppRequest", s.Run("click hudProfile/button3"));

        Assert.Contains("Sign in with Facebook", s.Run("click hudProfile/button1", "click logoutButton", "wait 1", "show hudProfile"));
        Assert.Null(DBFacade.Instance.getUser());
    }
}
