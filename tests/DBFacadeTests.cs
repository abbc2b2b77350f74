using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// DBFacade's rules, and the jobs of the content update (2) and the profile (12), run from the start
// through the example (Harness).
public class DBFacadeTests
{
    [Fact]
    public void RulesOfFavouritesScoresConcertsAndUnlock()
    {
        Harness.LaunchHome();
        DBFacade db = DBFacade.Instance;
        // Favourites: grouped by artist, artists and songs in name order.
        db.setLike(6);
        db.setLike(1);
        db.setLike(4);
        FavoriteView[] favorites = db.getFavorites();
        Assert.Equal(new[] { "Aurora Vale", "Neon Coast" }, favorites.Select(f => f.artist.name));
        Assert.Equal(new[] { "Echoes", "Morning Light" }, favorites[0].songs.Select(s => s.name));

        // A song's best match (any difficulty) counts once in the totals; playing every song of the first
        // concert completes it and opens the second.
        Assert.False(db.checkConcert(db.getConcert(2)));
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

        // A song unlocks once.
        Assert.True(db.unlockSong(7));
        Assert.False(db.unlockSong(7));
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
        s.AssertNoErrors();

        // A first launch with the tutorial already seen: the update runs behind the loading screen,
        // then Home starts (its ad banner shows).
        Session first = Harness.Launch();
        PlayerPrefs.SetInt("tutorial", 1);
        Assert.Contains("loadingText: Updating content...", first.Run("wait 8.1", "show loadingScreen"));
        first.Run("wait 3");
        Assert.Null(GameObject.Find("loadingScreen"));
        Assert.NotNull(GameObject.Find("buttonAds"));
        Assert.Equal(6, DBFacade.Instance.getTotalUnlockedSongs());
        first.AssertNoErrors();

        // Server down: the update still ends and Home starts, with no content; the next launch with the
        // server up runs the update again.
        Session offline = Harness.Launch();
        PlayerPrefs.SetInt("tutorial", 1);
        DBFacade.Instance.serverURL = "http://127.0.0.1:1/";
        offline.Run("wait 9");
        Assert.Null(GameObject.Find("loadingScreen"));
        Assert.NotNull(GameObject.Find("buttonAds"));
        Assert.Empty(DBFacade.Instance.getCities());
        offline.AssertNoErrors();
        offline.Relaunch().Run("wait 11");
        Assert.Equal(6, DBFacade.Instance.getTotalUnlockedSongs());
        Assert.Equal(1, PlayerPrefs.GetInt("start"));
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

        // A played match: 750 points is a quarter of the way through level 2 (500 to 1500).
        DBFacade.Instance.saveMatch(new Match { song_id = 1, score = 750, combo = 8, notes = 8, difficulty = 1 });
        string profile = s.Run("click fbButton", "wait 2", "show hudProfile");
        Assert.Contains("userName: Jamie Fields", profile);
        Assert.Contains("points: 750 Points", profile);
        Assert.Contains("levelText: Level 2", profile);
        HUDProfile view = HUD.Instance.hudProfile;
        Assert.Equal(view.levelBar.rect.width / 4, view.progressLevelBar.sizeDelta.x, 2);
        Assert.NotNull(view.userPhoto.sprite);
        Assert.Equal(1f, view.userPhoto.color.a);
        Assert.Contains("rank: 5", profile);
        Assert.Contains("totalUnlokedSongs: 6", profile);
        Assert.Contains("totalPlayedSongs: 1", profile);
        Assert.Contains("totalFriends: 3", profile);

        // Friends by rank, each with points and level; invite.
        s.Run("click hudProfile/button2", "wait 1");
        string[] friends = s.Show("containerFriends");
        Assert.Equal(new[] { "Maria Lopez", "Alexandra Mo...", "Ken Ito" },
            friends.Where(l => l.Contains("/friendNameTitle: ")).Select(l => l.Substring(l.IndexOf(": ") + 2)));
        Assert.Contains("friendCell(Clone)/pointsTitle: 3600 Puntos", friends);
        Assert.Contains("friendCell(Clone)/levelTitle: Nivel 4", friends);
        Assert.Contains("FB.AppRequest", s.Run("click hudProfile/button3"));

        Assert.Contains("Sign in with Facebook", s.Run("click hudProfile/button1", "click logoutButton", "wait 1", "show hudProfile"));
        Assert.Null(DBFacade.Instance.getUser());
        Assert.Equal(0f, view.userPhoto.color.a);
        s.AssertNoErrors();
    }
}
