// Jobs 7, 8, 9 and 11: the play, pause, win screen and a concert's unlock, run from the start.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    // Lane centres on the screen (thirds of 1080 px).
    static readonly int[] LaneX = { 180, 540, 900 };

    /// <summary>
    /// Counts frames from the song's start line; a chart note at t seconds is on its button 1 + t
    /// seconds after it.
    /// </summary>
    sealed class Song
    {
        readonly Session s;
        int frame;
        public string StartLine;

        public Song(Session s)
        {
            this.s = s;
            for (int i = 0; i < 600 && StartLine == null; i++)
            {
                StartLine = s.Run("wait 0.0167").Split('\n').FirstOrDefault(l => l.StartsWith("GameManager: start"));
            }
            Assert.NotNull(StartLine);
        }

        /// <summary>Runs frames until the chart time t is on the buttons.</summary>
        public string At(double t)
        {
            int target = (int)Math.Round((1 + t) * 60);
            string o = target > frame ? s.Run("wait " + ((target - frame) / 60.0).ToString(CultureInfo.InvariantCulture)) : "";
            frame = Math.Max(frame, target);
            return o;
        }

        public string Touch(int lane, string phase)
        {
            frame++;
            return s.Run("touch " + LaneX[lane] + " 1700 " + phase);
        }

        /// <summary>A tap ending at chart time t: Began one frame before, Ended at t.</summary>
        public string Tap(int lane, double t)
        {
            return At(t - 1 / 60.0) + Touch(lane, "Began") + Touch(lane, "Ended");
        }
    }

    // Home -> quick match -> the first song's card at the difficulty -> play.
    static Song PlayFirstSong(Session s, int difficulty)
    {
        string o = s.Run("click buttonPlay", "wait 2", "click containerSong/songCell(Clone)#1", "wait 1.5",
            "click hudPlay/button" + difficulty, "click hudPlay/buttonPlay");
        Assert.DoesNotContain("error:", o);
        return new Song(s);
    }

    static int Points() => int.Parse(HUD.Instance.hudGame.points.text);

    // Job 7: taps at the chart's note times score them, a tap on an empty lane is a miss, a held long note
    // scores while held, and when every note is hit or missed the win screen shows.
    [Fact]
    public void TapsScoreNotesAndTheWinScreenShowsWhenAllAreHitOrMissed()
    {
        Session s = Harness.LaunchHome();
        Song song = PlayFirstSong(s, 1);
        Assert.Equal("GameManager: start song 2 difficulty 1 notes 8", song.StartLine);

        song.Tap(0, 2.0);
        song.Tap(1, 3.0);
        string o = s.Run("show hudGame");
        Assert.Contains("points: 20", o);
        Assert.Contains("combo: x2", o);

        song.Tap(0, 3.5);                       // empty lane: a miss breaks the combo
        Assert.DoesNotContain("combo: x", s.Run("show hudGame"));
        song.Tap(2, 4.0);                       // super note
        Assert.Equal(50, Points());

        song.At(5.0 - 1 / 60.0);                // long note: held half a second, then released
        song.Touch(0, "Began");
        song.At(5.5);
        int held = Points();
        Assert.True(held > 50 + 20, "points while held: " + held);
        song.Touch(0, "Ended");
        Assert.True(Points() > held + 1);

        Assert.Null(GameObject.Find("hudWin"));
        o = song.At(11.5);                      // the four other notes fall past their buttons
        Assert.Contains("GameManager: finish song 2 score " + Points() + " combo 2 notes 4/8", o);
        o = s.Run("show hudWin");
        Assert.Contains("screenRect/rhitsTitle: 50%", o);
        Assert.Contains("screenRect/rnotesTitle: 2", o);
        Assert.DoesNotContain("hudGame", s.Run("show HUD"));
        s.AssertNoErrors();
    }

    // Job 8: pause stops the game (and the points of a held long note), continue resumes after the
    // countdown, restart (also at a new difficulty) and exit back to the list.
    [Fact]
    public void PauseContinueRestartAndExit()
    {
        Session s = Harness.LaunchHome();
        Song song = PlayFirstSong(s, 1);
        GNote first = UnityEngine.Object.FindObjectsOfType<GNote>().First(n => n.id == 0);

        song.At(1.9);                           // the first note is 0.1 s above its button, and ready
        Assert.True(first.isReady);
        Assert.Contains("GameManager: pause", s.Run("click pauseButton"));
        float y = first.transform.position.y;
        s.Run("wait 2");
        Assert.Equal(y, first.transform.position.y);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("continueTitle: Continue", s.Run("show hudPause"));

        // Continue: the panel leaves, the countdown runs, then the notes move on.
        Assert.DoesNotContain("resume", s.Run("click hudPause/continueButton", "wait 1"));
        Assert.Equal(y, first.transform.position.y);
        string o = "";
        for (int i = 0; i < 300 && !o.Contains("GameManager: resume"); i++)
            o = s.Run("wait 0.0167");
        Assert.Contains("GameManager: resume", o);
        Assert.Equal(1f, Time.timeScale);
        s.Run("touch 180 1700 Began", "touch 180 1700 Ended");
        Assert.Equal(10, Points());

        // Restart (confirmed): the song starts again from 0 points.
        s.Run("click pauseButton", "click hudPause/restartButton", "wait 0.6", "click hudPause/okExitCButton");
        song = new Song(s);
        Assert.Equal("GameManager: start song 2 difficulty 1 notes 8", song.StartLine);
        Assert.Equal(0, Points());
        Assert.Equal(1f, Time.timeScale);

        // A long note held when the game pauses scores nothing during the pause.
        song.At(5.0 - 1 / 60.0);
        song.Touch(0, "Began");
        song.At(5.2);
        s.Run("click pauseButton");
        int held = Points();
        s.Run("wait 2");
        Assert.Equal(held, Points());

        // Difficulty (confirmed): the song restarts at the new level.
        s.Run("click hudPause/difficultButton", "wait 0.6", "click hudPause/normalButton",
            "wait 0.6", "click hudPause/okDifficultyCButton");
        song = new Song(s);
        Assert.Equal("GameManager: start song 2 difficulty 2 notes 12", song.StartLine);
        Assert.Equal(2, PlayerPrefs.GetInt("difficult"));

        // Exit (confirmed): back to the quick-match list.
        s.Run("click pauseButton", "click hudPause/exitButton", "wait 0.6", "click hudPause/okExitButton", "wait 2");
        Assert.NotNull(GameObject.Find("QuickMatch"));
        Assert.Null(GameObject.Find("Game"));
        Assert.Null(GameObject.Find("hudPause"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("songCell(Clone)/songName: Morning Light", s.Run("show containerSong"));
        s.AssertNoErrors();
    }

    // Job 9: the win screen shows the play's hits, combo and points; the match is saved (best score on the
    // card, played songs and points on the profile).
    [Fact]
    public void WinScreenShowsThePlayAndTheMatchIsSaved()
    {
        Session s = Harness.LaunchHome();
        Song song = PlayFirstSong(s, 1);
        song.Tap(0, 2.0);
        song.Tap(1, 3.0);
        song.Tap(2, 4.0);
        string o = song.At(11.5);
        Assert.Contains("GameManager: finish song 2 score 50 combo 3 notes 3/8", o);

        o = s.Run("show hudWin");
        Assert.Contains("screenRect/rhitsTitle: 37%", o);
        Assert.Contains("screenRect/rnotesTitle: 3", o);
        Assert.Contains("screenRect/rpointsTitle: 50", o);
        Assert.Contains("screenRect/songName: A Very Long Song Title That Never Fits On The Card", o);
        Assert.Contains("screenRect/rstarsTitle: \uF005\uF005\uF006\uF006\uF006", o);

        Match best = DBFacade.Instance.getMaxScoreSong(2);
        Assert.Equal(50, best.score);
        Assert.Equal(3, best.combo);
        Assert.Equal(3, best.notes);
        Assert.Equal(1, best.difficulty);
        Assert.Equal(1, DBFacade.Instance.getTotalPlayedSongs());
        Assert.Equal(50, DBFacade.Instance.getTotalPoints());

        // Restart: the song again; a worse play keeps the best match.
        s.Run("click hudWin/restartButton");
        song = new Song(s);
        Assert.Equal("GameManager: start song 2 difficulty 1 notes 8", song.StartLine);
        s.Run("wait 1.5");
        Assert.Null(GameObject.Find("hudWin"));
        Assert.Contains("GameManager: finish song 2 score 0 combo 0 notes 0/8", song.At(11.5));
        Assert.Equal(50, DBFacade.Instance.getMaxScoreSong(2).score);

        // Like (once a tap, also after a restart), share and the links.
        Assert.Contains("like: \uF004", s.Run("click hudWin/buttonLike", "show hudWin"));
        Assert.True(DBFacade.Instance.checkLike(2));
        Assert.Contains("FB.ShareLink", s.Run("click hudWin/shareButton"));
        Assert.Contains("OpenURL https://example.com/spotify/song2", s.Run("click hudWin/spotify"));
        Assert.Contains("OpenURL https://example.com/youtube/song2", s.Run("click hudWin/youtube"));

        // Continue: back to the list; the card shows the best score, the profile the played song and points.
        s.Run("click hudWin/continueButton", "wait 2");
        Assert.NotNull(GameObject.Find("QuickMatch"));
        Assert.Null(GameObject.Find("hudWin"));
        o = s.Run("click containerSong/songCell(Clone)#1", "wait 1.5", "show hudPlay/songCell");
        Assert.Contains("points: 50", o);
        o = s.Run("click menuButton", "wait 1", "click profileButton", "wait 1", "click fbButton", "wait 2", "show hudProfile");
        Assert.Contains("totalPlayedSongs: 1", o);
        Assert.Contains("points: 50 Points", o);
        s.AssertNoErrors();
    }

    // Job 11: finishing the five songs of a concert unlocks its song, shown on the unlock screen over the win
    // screen; it then appears in the quick-match list (Hidden Track is exclusive: the Exclusives tab).
    [Fact]
    public void FinishingAConcertUnlocksASongThatJoinsTheQuickMatchList()
    {
        Session s = Harness.LaunchHome();
        s.Run("click buttonConciert", "wait 3", "click discCity(Clone)#1", "wait 2", "click discConcert(Clone)#1", "wait 3");
        for (int i = 1; i <= 5; i++)
        {
            string o = s.Run("click songCell(Clone)#" + i, "wait 1.5", "click hudPlay/button1", "click hudPlay/buttonPlay");
            Assert.DoesNotContain("error:", o);
            Song song = new Song(s);
            song.Tap(0, 2.0);
            o = song.At(11.5);
            Assert.Contains("GameManager: finish song", o);
            Assert.NotNull(GameObject.Find("hudWin"));
            if (i < 5)
            {
                Assert.Null(GameObject.Find("hudUnlock"));
                // Continue: the gallery comes back at this concert's songs.
                s.Run("click hudWin/continueButton", "wait 3");
                Assert.Equal(GameSection.ConcertDetail, HUD.Instance.getSection());
            }
        }

        s.Run("wait 2");
        string shown = s.Run("show hudUnlock");
        Assert.Contains("songTitle: Hidden Track", shown);
        Assert.Contains("artistTitle: Silver Tides", shown);
        Assert.Contains("concertTitle: Opening Night", shown);
        Assert.Equal(1, DBFacade.Instance.getSong(7).unlock);
        s.Run("click hudUnlock/continueButton", "wait 0.5");
        Assert.Null(GameObject.Find("hudUnlock"));

        // The next launch's quick match lists it.
        Session next = s.Relaunch();
        next.Run("wait 3", "click buttonPlay", "wait 2");
        Assert.Contains("songName: Hidden Track", next.Run("click menuPanel/button3", "wait 1", "show containerSong"));
        s.AssertNoErrors();
        next.AssertNoErrors();
    }
}
