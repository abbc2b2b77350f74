using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// DBFacade's rules, and the jobs of the content update (2) and the profile (12), run from the start
// through the example (Harness).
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
