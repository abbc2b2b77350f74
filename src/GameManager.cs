using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Midi;

/// <summary>
/// Lives across scenes: loads the scenes, keeps the city and concert the gallery is showing, and
/// runs a song in the Game scene (chart, pooled notes, touches, points) until the win screen.
/// </summary>
public class GameManager : MonoBehaviour
{
    // Points of a note by type, read by GNote.prepare.
    public int pointBasic = 10;
    public int pointSpecial = 30;
    public int pointLong = 20;

    // Seconds a note takes from above the screen to its button, and the wait before the song's
    // first beat; a chart note at t seconds is on its button startDelay + t after the start.
    public float noteSpeed = 2f;
    public float startDelay = 1f;

    // World units from the start position to the button, and past the button to the end.
    public float noteTravel = 9f;
    public float notePast = 2f;

    // Profile level curve: level n starts at levelStep * n(n-1)/2 points (0, 500, 1500, 3000...).
    public int levelStep = 500;

    private static GameManager _instance;

    public static GameManager Instance
    {
        get { return _instance; }
    }

    // The lanes lean like the long notes GNote tilts in each lane (degrees about z).
    static readonly float[] laneAngle = { -13f, 0f, 8.5f };

    string currentLevel = "Home";
    City currentCity;
    Concert currentConcert;

    // The song being played.
    Song song;
    int difficulty;
    List<MidiFile.Note> notes = new List<MidiFile.Note>();
    float secondsPerTick;
    int ticksPerBeat;
    int nextNote;
    float songTime;
    bool playing;
    bool paused;
    GameButton[] buttons;
    GNote[] pool;

    int score;
    int combo;
    int bestCombo;
    int hitNotes;

    void Awake()
    {
        // The first one stays, as with the HUD.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(transform.gameObject);
        Input.multiTouchEnabled = true;
    }

    /// <summary>
    /// Loads "Home", "QuickMatch", "Concerts" or "Game" (id = the song). Leaving or restarting the
    /// Game scene stops the song, lets the HUD release it and puts the time scale back.
    /// </summary>
    public void loadLevel(string name, int id)
    {
        StopAllCoroutines();
        if (currentLevel == "Game")
        {
            playing = false;
            HUD.Instance.release();
        }
        paused = false;
        Time.timeScale = 1;

        currentLevel = name;
        SceneManager.LoadScene(name);

        if (name == "Game")
        {
            StartCoroutine(startSong(id));
        }
    }

    /// <summary>
    /// The tutorial's finish on the first launch: the Home that is loaded starts itself and keeps
    /// its pending content update.
    /// </summary>
    public void loadHome()
    {
        if (currentLevel == "Home")
        {
            HUD.Instance.getHome().startHome();
            return;
        }
        loadLevel("Home", 0);
    }

    public void pause()
    {
        paused = true;
        Time.timeScale = 0;
        Debug.Log("GameManager: pause");
    }

    /// <summary>
    /// The end of the pause panel's countdown: the game goes on and the HUD shows its pause button again.
    /// </summary>
    public void resume()
    {
        paused = false;
        Time.timeScale = 1;
        if (playing)
        {
            HUD.Instance.resume();
        }
        Debug.Log("GameManager: resume");
    }

    /// <summary>
    /// Plays the same song again, at the difficulty stored now (the pause panel may have changed it).
    /// </summary>
    public void restart()
    {
        loadLevel("Game", song.id);
    }

    /// <summary>
    /// The scene is built at the end of the frame that loads it and its objects start in the next
    /// one, so the song waits two frames before it looks for the buttons and notes.
    /// </summary>
    IEnumerator startSong(int songId)
    {
        yield return null;
        yield return null;

        buttons = FindObjectsOfType<GameButton>().OrderBy(b => b.buttonID).ToArray();
        pool = FindObjectsOfType<GNote>().OrderBy(n => n.id).ToArray();

        song = DBFacade.Instance.getSong(songId);
        difficulty = Mathf.Clamp(PlayerPrefs.GetInt("difficult"), 1, 3);
        readChart();

        foreach (GameButton button in buttons)
        {
            button.start();
        }

        resetPoints();
        score = 0;
        bestCombo = 0;
        hitNotes = 0;
        nextNote = 0;
        songTime = -startDelay;
        playing = true;

        HUD.Instance.hudGame.show();
        HUD.Instance.loadSongComplete();
        Debug.Log("GameManager: start song " + song.id + " difficulty " + difficulty + " notes " + notes.Count);
    }

    void readChart()
    {
        string path = song.getChart(difficulty);
        notes = new List<MidiFile.Note>();
        secondsPerTick = 0;
        if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
        {
            Debug.LogError("GameManager: no chart for song " + song.id + " difficulty " + difficulty);
            return;
        }
        MidiFile chart = MidiFile.Read(path);
        notes = chart.GetNotes();
        // ticks / time_division = beats; beats * 60 / tempo = seconds.
        float tempo = song.tempo > 0 ? song.tempo : 120f;
        ticksPerBeat = chart.header.time_division;
        secondsPerTick = 60f / tempo / ticksPerBeat;
    }

    void Update()
    {
        if (!playing || paused)
        {
            return;
        }

        songTime += Time.deltaTime;

        // Each note leaves its start noteSpeed seconds before its time.
        while (nextNote < notes.Count && notes[nextNote].tick * secondsPerTick - noteSpeed <= songTime)
        {
            if (!spawn(nextNote))
            {
                break;
            }
            nextNote++;
        }

        // A touch goes to the button of the screen third under it.
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            int lane = Mathf.Clamp((int)(touch.position.x * 3 / Screen.width), 0, 2);
            buttons[lane].setButtonState(touch.phase);
        }

        // A note is hit (restore) or missed (fail) once, and both set its state back to false.
        if (nextNote == notes.Count && !pool.Any(n => n.state))
        {
            finishSong();
        }
    }

    /// <summary>
    /// Sends a free pooled note down its lane; false when every note of the pool is falling.
    /// </summary>
    bool spawn(int index)
    {
        GNote note = pool.FirstOrDefault(n => !n.state);
        if (note == null)
        {
            return false;
        }

        MidiFile.Note chartNote = notes[index];
        int lane = chartNote.lane;
        float beats = (float)chartNote.length / ticksPerBeat;
        int units = beats > 1 ? Mathf.Max(2, Mathf.RoundToInt(beats)) : 0;

        float angle = laneAngle[lane] * Mathf.Deg2Rad;
        Vector3 up = new Vector3(-Mathf.Sin(angle), Mathf.Cos(angle), 0);
        Vector3 buttonPosition = buttons[lane].transform.position;
        Vector3 startPosition = buttonPosition + up * noteTravel;
        // A long note goes on past the button for its length, so it can be held that long.
        float past = notePast;
        if (units > 1)
        {
            past += chartNote.length * secondsPerTick * noteTravel / noteSpeed;
        }
        Vector3 endPosition = buttonPosition - up * past;

        note.noteType = chartNote.velocity == 127 ? NoteType.superNote : NoteType.basicNote;
        note.prepare(index, lane, startPosition, buttonPosition, endPosition, noteSpeed, units);
        return true;
    }

    void finishSong()
    {
        playing = false;

        Match match = new Match();
        match.song_id = song.id;
        match.score = score;
        match.combo = bestCombo;
        match.notes = hitNotes;
        match.difficulty = difficulty;
        DBFacade.Instance.saveMatch(match);

        Concert concert = null;
        Song unlockedSong = null;
        if (HUD.Instance.getUnlockMode())
        {
            concert = currentConcert;
            unlockedSong = unlockConcertSong(concert);
        }

        HUD.Instance.hudGame.release();
        Debug.Log("GameManager: finish song " + song.id + " score " + score + " combo " + bestCombo + " notes " + hitNotes + "/" + notes.Count);
        HUD.Instance.finishGame(song, concert, unlockedSong, notes.Count, score, bestCombo, hitNotes);
    }

    /// <summary>
    /// Once every song of the concert has a match, its unlock_song is unlocked, only the first time.
    /// </summary>
    Song unlockConcertSong(Concert concert)
    {
        if (!DBFacade.Instance.checkConcertComplete(concert.id) || !DBFacade.Instance.unlockSong(concert.unlock_song))
        {
            return null;
        }
        return DBFacade.Instance.getSong(concert.unlock_song);
    }

    /// <summary>
    /// A hit note: its points, one more in the combo and one more hit note.
    /// </summary>
    public void addPoint(int n)
    {
        score += n;
        combo++;
        hitNotes++;
        if (combo > bestCombo)
        {
            bestCombo = combo;
        }
        showPoints();
    }

    /// <summary>
    /// Points of a long note while it is held (GameButton adds them every frame).
    /// </summary>
    public void addPointLongNote(int n)
    {
        // A hold kept through the pause scores nothing while it lasts.
        if (paused)
        {
            return;
        }
        score += n;
        showPoints();
    }

    /// <summary>
    /// A missed note or a tap on an empty lane: it breaks the combo.
    /// </summary>
    public void failNote()
    {
        resetPoints();
    }

    /// <summary>
    /// Resets the combo (the points in a row); loseArea calls it when a note passes its button.
    /// </summary>
    public void resetPoints()
    {
        combo = 0;
        showPoints();
    }

    void showPoints()
    {
        if (playing)
        {
            HUD.Instance.hudGame.setPoints(score, combo);
        }
    }

    public void setCity(City city)
    {
        currentCity = city;
    }

    public City getCurrentCity()
    {
        return currentCity;
    }

    public void setConcert(Concert concert)
    {
        currentConcert = concert;
    }

    public Concert getCurrentConcert()
    {
        return currentConcert;
    }

    int levelStart(int level)
    {
        return levelStep * level * (level - 1) / 2;
    }

    /// <summary>
    /// Level 1 from 0 points; each next level needs levelStep more points than the one before.
    /// </summary>
    public int getLevel(int points)
    {
        int level = 1;
        while (points >= levelStart(level + 1))
        {
            level++;
        }
        return level;
    }

    /// <summary>
    /// How far the points are from the start of the level to the next one, 0 to 100.
    /// </summary>
    public float getLevelPercentage(int points, int level)
    {
        int from = levelStart(level);
        int to = levelStart(level + 1);
        return Mathf.Clamp((points - from) * 100f / (to - from), 0f, 100f);
    }

    /// <summary>
    /// Re-texts what is loaded after a language change: the Home scene and the HUD panels that
    /// set their labels only once (pause, profile, leaderboard); the others re-text when shown.
    /// </summary>
    public void updateText()
    {
        // The menu opens only over Home.
        HUD.Instance.getHome().updateTexts();

        HUDPause p = HUD.Instance.hudPause;
        p.mainTitle.text = LocalizationText.GetText("pause");
        p.continueTitle.text = LocalizationText.GetText("continue");
        p.restartTitle.text = LocalizationText.GetText("restart");
        p.difficultTitle.text = LocalizationText.GetText("difficulty");
        p.exitTitle.text = LocalizationText.GetText("exit");
        p.difficultyTitle.text = LocalizationText.GetText("difficulty");
        p.easyTitle.text = LocalizationText.GetText("easy");
        p.normalTitle.text = LocalizationText.GetText("normal");
        p.hardTitle.text = LocalizationText.GetText("hard");
        p.exitvTitle.text = LocalizationText.GetText("exit");
        p.exitvDesc.text = LocalizationText.GetText("exitDesc");
        p.okExitTitle.text = LocalizationText.GetText("ok");
        p.cancelExitTitle.text = LocalizationText.GetText("cancel");
        p.difficultycTitle.text = LocalizationText.GetText("sure");
        p.difficultycDesc.text = LocalizationText.GetText("difficultyC");
        p.okDifficultyCTitle.text = LocalizationText.GetText("ok");
        p.cancelDifficultyCTitle.text = LocalizationText.GetText("cancel");
        p.exitcTitle.text = LocalizationText.GetText("sure");
        p.exitcDesc.text = LocalizationText.GetText("exitC");
        p.okExitCTitle.text = LocalizationText.GetText("ok");
        p.cancelExitCTitle.text = LocalizationText.GetText("cancel");

        HUDProfile profile = HUD.Instance.hudProfile;
        profile.mainTitle.text = LocalizationText.GetText("myProfile");
        profile.messageLogin.text = LocalizationText.GetText("profileDef1");
        profile.messageLogin2.text = LocalizationText.GetText("profileDef2");
        profile.textButtonFacebook.text = LocalizationText.GetText("loginFacebook");
        profile.textButtoGoogle.text = LocalizationText.GetText("loginGoogle");
        profile.buttonText1.text = LocalizationText.GetText("detail");
        profile.buttonText2.text = LocalizationText.GetText("friends");
        profile.buttonText3.text = LocalizationText.GetText("invite");
        profile.profileTitle.text = LocalizationText.GetText("myProfile2");
        profile.stadisticTitle.text = LocalizationText.GetText("stadistics");
        profile.rankTitle.text = LocalizationText.GetText("rank");
        profile.unlockedSongsTitle.text = LocalizationText.GetText("unlockedSongs");
        profile.songsPlayedTitle.text = LocalizationText.GetText("playedSongs");
        profile.friendsTitle.text = LocalizationText.GetText("totalFriends");
        profile.logoutText.text = LocalizationText.GetText("logout");

        HUDLeaderboard leaderboard = HUD.Instance.hudPlay.hudLeaderboard;
        leaderboard.buttonText2.text = LocalizationText.GetText("friends");
        leaderboard.rankTitle.text = LocalizationText.GetText("rank2");
        leaderboard.playerTitle.text = LocalizationText.GetText("player");
        leaderboard.scoreTitle.text = LocalizationText.GetText("points");
    }
}
