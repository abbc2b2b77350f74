using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Data.Sqlite;
using UnityEngine;
using UnityEngine.Networking;
using Facebook.Unity;

/// <summary>
/// The local database (SQLite under the persistent data path, schema in DBFacade.sql) behind every
/// list and screen, the signed-in user and his friends, and the game server calls: content update,
/// sign-up, matches, friends' scores and global rank. Every server call is a coroutine that answers
/// through the HUD.
/// </summary>
public class DBFacade : MonoBehaviour
{
    public string serverURL = "http://127.0.0.1:8080/";
    public string shareURL = "https://example.com/game";

    private string dbPath;

    private static DBFacade _instance;

    public static DBFacade Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
        FB.Init();
        loadDB();
    }

    /// <summary>
    /// Opens the database file and creates the tables that are missing. Safe to call again.
    /// </summary>
    public void loadDB()
    {
        dbPath = Path.Combine(Application.persistentDataPath, "game.db");
        execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "DBFacade.sql")));
    }

    #region SQL helpers

    // Values are bound as $p0, $p1... in the order given.
    private SqliteCommand command(SqliteConnection con, string sql, object[] values)
    {
        SqliteCommand cmd = con.CreateCommand();
        cmd.CommandText = sql;
        for (int i = 0; i < values.Length; i++)
        {
            cmd.Parameters.AddWithValue("$p" + i, values[i] ?? DBNull.Value);
        }
        return cmd;
    }

    private SqliteConnection open()
    {
        SqliteConnection con = new SqliteConnection("Data Source=" + dbPath);
        con.Open();
        return con;
    }

    private void execute(string sql, params object[] values)
    {
        using (SqliteConnection con = open())
        {
            command(con, sql, values).ExecuteNonQuery();
        }
    }

    /// <summary>
    /// The first column of the first row as an int, 0 when there is none.
    /// </summary>
    private int scalar(string sql, params object[] values)
    {
        using (SqliteConnection con = open())
        {
            object value = command(con, sql, values).ExecuteScalar();
            return value == null || value is DBNull ? 0 : Convert.ToInt32(value);
        }
    }

    private List<T> query<T>(Func<SqliteDataReader, T> read, string sql, params object[] values)
    {
        List<T> list = new List<T>();
        using (SqliteConnection con = open())
        using (SqliteDataReader reader = command(con, sql, values).ExecuteReader())
        {
            while (reader.Read())
            {
                list.Add(read(reader));
            }
        }
        return list;
    }

    private static int getInt(SqliteDataReader r, string column)
    {
        object value = r[column];
        return value is DBNull ? 0 : Convert.ToInt32(value);
    }

    private static string getString(SqliteDataReader r, string column)
    {
        object value = r[column];
        return value is DBNull ? null : (string)value;
    }

    private static Artist readArtist(SqliteDataReader r)
    {
        return new Artist { id = getInt(r, "id"), name = getString(r, "name"), photo = getString(r, "photo") };
    }

    private static Song readSong(SqliteDataReader r)
    {
        Song song = new Song();
        song.id = getInt(r, "id");
        song.name = getString(r, "name");
        song.artist_id = getInt(r, "artist_id");
        song.time = getString(r, "time");
        song.unlock = getInt(r, "unlock");
        song.exclusive = getInt(r, "exclusive");
        song.photo = getString(r, "photo");
        song.spotify_url = getString(r, "spotify_url");
        song.youtube_url = getString(r, "youtube_url");
        song.midi_easy = getString(r, "midi_easy");
        song.midi_normal = getString(r, "midi_normal");
        song.midi_hard = getString(r, "midi_hard");
        song.tempo = Convert.ToSingle(r["tempo"]);
        return song;
    }

    private static City readCity(SqliteDataReader r)
    {
        return new City { id = getInt(r, "id"), name = getString(r, "name"), photo = getString(r, "photo") };
    }

    private static Concert readConcert(SqliteDataReader r)
    {
        Concert concert = new Concert();
        concert.id = getInt(r, "id");
        concert.name = getString(r, "name");
        concert.photo = getString(r, "photo");
        concert.city_id = getInt(r, "city_id");
        concert.unlock = getInt(r, "unlock");
        concert.unlock_song = getInt(r, "unlock_song");
        concert.required_concert_id = getInt(r, "required_concert_id");
        return concert;
    }

    private static Friend readFriend(SqliteDataReader r)
    {
        return new Friend { id = getString(r, "id"), name = getString(r, "name"), photo = getString(r, "photo"), score = getInt(r, "score"), level = getInt(r, "level"), rank = getInt(r, "rank") };
    }

    private static Match readMatch(SqliteDataReader r)
    {
        return new Match { song_id = getInt(r, "song_id"), score = getInt(r, "score"), combo = getInt(r, "combo"), notes = getInt(r, "notes"), difficulty = getInt(r, "difficulty") };
    }

    // A concert (alias c) is complete when every one of its songs has a saved match.
    private const string COMPLETE = "NOT EXISTS (SELECT 1 FROM concert_song cs WHERE cs.concert_id = c.id AND cs.song_id NOT IN (SELECT song_id FROM matches))";

    #endregion

    #region Content

    public Artist getArtist(int artist_id)
    {
        List<Artist> list = query(readArtist, "SELECT * FROM artist WHERE id = $p0", artist_id);
        return list.Count > 0 ? list[0] : null;
    }

    public Song getSong(int song_id)
    {
        List<Song> list = query(readSong, "SELECT * FROM song WHERE id = $p0", song_id);
        return list.Count > 0 ? list[0] : null;
    }

    /// <summary>
    /// The songs of a concert, in the concert's order.
    /// </summary>
    public Song[] getSongs(int concert_id)
    {
        return query(readSong, "SELECT s.* FROM concert_song cs JOIN song s ON s.id = cs.song_id WHERE cs.concert_id = $p0 ORDER BY cs.position", concert_id).ToArray();
    }

    /// <summary>
    /// Artists with unlocked songs that are not exclusive (the All tab), in name order.
    /// </summary>
    public Artist[] getArtistsUnlocked()
    {
        return query(readArtist, "SELECT * FROM artist a WHERE EXISTS (SELECT 1 FROM song s WHERE s.artist_id = a.id AND s.unlock = 1 AND s.exclusive = 0) ORDER BY a.name").ToArray();
    }

    /// <summary>
    /// Artists with unlocked exclusive songs (the Exclusives tab), in name order.
    /// </summary>
    public Artist[] getArtistsExclusive()
    {
        return query(readArtist, "SELECT * FROM artist a WHERE EXISTS (SELECT 1 FROM song s WHERE s.artist_id = a.id AND s.unlock = 1 AND s.exclusive = 1) ORDER BY a.name").ToArray();
    }

    public Song[] getSongsArtist(int artist_id)
    {
        return query(readSong, "SELECT * FROM song WHERE artist_id = $p0 AND unlock = 1 AND exclusive = 0 ORDER BY name", artist_id).ToArray();
    }

    public Song[] getSongsArtistExclusive(int artist_id)
    {
        return query(readSong, "SELECT * FROM song WHERE artist_id = $p0 AND unlock = 1 AND exclusive = 1 ORDER BY name", artist_id).ToArray();
    }

    /// <summary>
    /// The liked songs grouped by artist, artists in name order, songs in name order.
    /// </summary>
    public FavoriteView[] getFavorites()
    {
        List<FavoriteView> favorites = new List<FavoriteView>();
        List<Song> songs = query(readSong, "SELECT s.* FROM likes l JOIN song s ON s.id = l.song_id JOIN artist a ON a.id = s.artist_id ORDER BY a.name, a.id, s.name");
        foreach (Song song in songs)
        {
            if (favorites.Count == 0 || favorites[favorites.Count - 1].artist.id != song.artist_id)
            {
                favorites.Add(new FavoriteView { artist = getArtist(song.artist_id) });
            }
            favorites[favorites.Count - 1].songs.Add(song);
        }
        return favorites.ToArray();
    }

    /// <summary>
    /// The cities in id order; a city is locked (unlock 1) while it has concerts and none of them
    /// is open.
    /// </summary>
    public City[] getCities()
    {
        City[] cities = query(readCity, "SELECT * FROM city ORDER BY id").ToArray();
        foreach (City city in cities)
        {
            Concert[] concerts = getConcerts(city.id);
            city.unlock = concerts.Length > 0 && !Array.Exists(concerts, checkConcert) ? 1 : 0;
        }
        return cities;
    }

    public Concert getConcert(int concert_id)
    {
        List<Concert> list = query(readConcert, "SELECT * FROM concert WHERE id = $p0", concert_id);
        return list.Count > 0 ? list[0] : null;
    }

    public Concert[] getConcerts(int city_id)
    {
        return query(readConcert, "SELECT * FROM concert WHERE city_id = $p0 ORDER BY id", city_id).ToArray();
    }

    /// <summary>
    /// A concert is open when it requires none, or when its required concert is complete.
    /// </summary>
    public bool checkConcert(Concert concert)
    {
        return concert.required_concert_id == 0 || checkConcertComplete(concert.required_concert_id);
    }

    public bool checkConcertComplete(int concert_id)
    {
        return scalar("SELECT COUNT(*) FROM concert c WHERE c.id = $p0 AND " + COMPLETE, concert_id) > 0;
    }

    public int getCompleteConcerts(int city_id)
    {
        return scalar("SELECT COUNT(*) FROM concert c WHERE c.city_id = $p0 AND " + COMPLETE, city_id);
    }

    public int getTotalConcerts(int city_id)
    {
        return scalar("SELECT COUNT(*) FROM concert WHERE city_id = $p0", city_id);
    }

    #endregion

    #region Player data

    public bool checkLike(int song_id)
    {
        return scalar("SELECT COUNT(*) FROM likes WHERE song_id = $p0", song_id) > 0;
    }

    /// <summary>
    /// Toggles the like of a song. Returns true when the change is stored (the callers then flip
    /// their icon).
    /// </summary>
    public bool setLike(int song_id)
    {
        if (checkLike(song_id))
        {
            execute("DELETE FROM likes WHERE song_id = $p0", song_id);
        }
        else
        {
            execute("INSERT INTO likes (song_id) VALUES ($p0)", song_id);
        }
        return true;
    }

    /// <summary>
    /// The best match (highest score) of a song; a match of zeros when it was never played.
    /// </summary>
    public Match getMaxScoreSong(int song_id)
    {
        List<Match> list = query(readMatch, "SELECT * FROM matches WHERE song_id = $p0 ORDER BY score DESC, id LIMIT 1", song_id);
        return list.Count > 0 ? list[0] : new Match { song_id = song_id };
    }

    /// <summary>
    /// Stores a finished match and, with a signed-in user, sends it to the game server.
    /// </summary>
    public void saveMatch(Match match)
    {
        execute("INSERT INTO matches (song_id, score, combo, notes, difficulty) VALUES ($p0, $p1, $p2, $p3, $p4)",
            match.song_id, match.score, match.combo, match.notes, match.difficulty);
        User user = getUser();
        if (user != null)
        {
            StartCoroutine(postMatches(user.id, new List<Match> { match }));
        }
    }

    /// <summary>
    /// Marks a song unlocked by the player. Returns false when it was unlocked already.
    /// </summary>
    public bool unlockSong(int song_id)
    {
        Song song = getSong(song_id);
        if (song == null || song.unlock == 1)
        {
            return false;
        }
        execute("INSERT OR IGNORE INTO unlocked (song_id) VALUES ($p0)", song_id);
        execute("UPDATE song SET unlock = 1 WHERE id = $p0", song_id);
        return true;
    }

    /// <summary>
    /// The number of songs the player unlocked by finishing concerts (QuickMatch shows its
    /// first-time hint below 3).
    /// </summary>
    public int getUnlockSongs()
    {
        return scalar("SELECT COUNT(*) FROM unlocked");
    }

    public int getTotalUnlockedSongs()
    {
        return scalar("SELECT COUNT(*) FROM song WHERE unlock = 1");
    }

    public int getTotalPlayedSongs()
    {
        return scalar("SELECT COUNT(DISTINCT song_id) FROM matches");
    }

    /// <summary>
    /// The sum of the best score of every played song.
    /// </summary>
    public int getTotalPoints()
    {
        return scalar("SELECT COALESCE(SUM(best), 0) FROM (SELECT MAX(score) AS best FROM matches GROUP BY song_id)");
    }

    #endregion

    #region User and friends

    public User getUser()
    {
        List<User> list = query(r => new User { id = getInt(r, "id"), name = getString(r, "name"), email = getString(r, "email"), photo = getString(r, "photo"), facebook_id = getString(r, "facebook_id") },
            "SELECT * FROM users LIMIT 1");
        return list.Count > 0 ? list[0] : null;
    }

    /// <summary>
    /// loaded is the "loadFriends" flag (1 once the friends of this login are stored): with 0 the
    /// list is empty, so the profile shows its spinner until loadedFriends; otherwise the stored
    /// friends by rank.
    /// </summary>
    public List<Friend> getFriends(int loaded)
    {
        if (loaded == 0)
        {
            return new List<Friend>();
        }
        return query(readFriend, "SELECT * FROM friend ORDER BY rank, name");
    }

    public int getTotalFriends()
    {
        return scalar("SELECT COUNT(*) FROM friend");
    }

    public void logout()
    {
        execute("DELETE FROM users");
        execute("DELETE FROM friend");
        PlayerPrefs.SetInt("loadFriends", 0);
        FB.LogOut();
    }

    /// <summary>
    /// Facebook login: signs up the player on the game server, uploads his best matches, stores
    /// his friends with their scores, then HUD.loadedFriends and HUD.loginComplete(true). A
    /// cancelled or failed login ends in HUD.loginComplete(false).
    /// </summary>
    public void LoginFB()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "email", "user_friends" }, onLogin);
    }

    private void onLogin(ILoginResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            HUD.Instance.loginComplete(false);
            return;
        }
        FB.API("me", HttpMethod.GET, onProfile);
    }

    private void onProfile(IGraphResult result)
    {
        FBProfile me = string.IsNullOrEmpty(result.Error) ? parse<FBProfile>(result.RawResult) : null;
        if (me == null)
        {
            FB.LogOut();
            HUD.Instance.loginComplete(false);
            return;
        }
        StartCoroutine(signUp(me));
    }

    private IEnumerator signUp(FBProfile me)
    {
        // The server keeps the photo as a file name, as it does for every player.
        User user = new User { name = me.name, email = me.email, photo = me.photo, facebook_id = me.id };
        UnityWebRequest request = post(serverURL + "player", JsonUtility.ToJson(new JPlayer(user)));
        yield return request.Send();
        PlayerId player = succeeded(request) ? parse<PlayerId>(request.downloadHandler.text) : null;
        if (player == null)
        {
            FB.LogOut();
            HUD.Instance.loginComplete(false);
            yield break;
        }
        user.id = player.id;
        user.photo = photoURL(me.photo);
        execute("DELETE FROM users");
        execute("INSERT INTO users (id, name, email, photo, facebook_id) VALUES ($p0, $p1, $p2, $p3, $p4)",
            user.id, user.name, user.email, user.photo, user.facebook_id);

        // Matches played before the login count on the server too.
        List<Match> best = query(readMatch, "SELECT * FROM matches m WHERE m.id = (SELECT b.id FROM matches b WHERE b.song_id = m.song_id ORDER BY b.score DESC, b.id LIMIT 1)");
        IEnumerator upload = postMatches(user.id, best);
        while (upload.MoveNext())
        {
            yield return upload.Current;
        }

        FBFriends fbFriends = null;
        FB.API("me/friends", HttpMethod.GET, result => fbFriends = string.IsNullOrEmpty(result.Error) ? parse<FBFriends>(result.RawResult) : null);
        List<Friend> friends = new List<Friend>();
        if (fbFriends != null && fbFriends.data != null && fbFriends.data.Length > 0)
        {
            JFriend[] ids = Array.ConvertAll(fbFriends.data, f => new JFriend { facebook_id = f.id });
            request = post(serverURL + "friends", JsonHelper.arrayToJson(ids));
            yield return request.Send();
            JFriends scores = succeeded(request) ? parse<JFriends>(request.downloadHandler.text) : null;
            foreach (FBProfile f in fbFriends.data)
            {
                JFriend score = scores == null || scores.array == null ? null : Array.Find(scores.array, s => s.facebook_id == f.id);
                Friend friend = new Friend { id = f.id, name = f.name, photo = photoURL(f.photo) };
                if (score != null)
                {
                    friend.rank = score.rank;
                    friend.score = score.score;
                    friend.level = GameManager.Instance.getLevel(score.score);
                }
                friends.Add(friend);
            }
        }
        execute("DELETE FROM friend");
        foreach (Friend friend in friends)
        {
            execute("INSERT OR REPLACE INTO friend (id, name, photo, score, level, rank) VALUES ($p0, $p1, $p2, $p3, $p4, $p5)",
                friend.id, friend.name, friend.photo, friend.score, friend.level, friend.rank);
        }
        PlayerPrefs.SetInt("loadFriends", 1);

        // The friends go first: HUDProfile.loadedFriends stops the profile's coroutines, which
        // would cancel the photo load that loginComplete starts.
        HUD.Instance.loadedFriends(getFriends(1));
        HUD.Instance.loginComplete(true);
    }

    private IEnumerator postMatches(int player_id, List<Match> matches)
    {
        foreach (Match match in matches)
        {
            UnityWebRequest request = post(serverURL + "match", JsonUtility.ToJson(new JMatch(player_id, match)));
            yield return request.Send();
        }
    }

    /// <summary>
    /// Google sign-in is not offered: its button stays hidden.
    /// </summary>
    public void loginGoogle()
    {
    }

    /// <summary>
    /// Asks the game server for the user's global rank, then HUD.updateGlobalPos(rank).
    /// </summary>
    public void getGlobalPosition()
    {
        User user = getUser();
        if (user != null)
        {
            StartCoroutine(globalPosition(user.id));
        }
    }

    private IEnumerator globalPosition(int player_id)
    {
        UnityWebRequest request = UnityWebRequest.Get(serverURL + "gposition/" + player_id);
        yield return request.Send();
        JRank rank = succeeded(request) ? parse<JRank>(request.downloadHandler.text) : null;
        if (rank != null)
        {
            HUD.Instance.updateGlobalPos(rank.rank);
        }
    }

    public void shareFB()
    {
        FB.ShareLink(new Uri(shareURL), LocalizationText.GetText("share"), string.Empty);
    }

    public void shareFB(int score, Song song, Artist artist)
    {
        FB.ShareLink(new Uri(shareURL), song.name + " - " + artist.name, score + " " + LocalizationText.GetText("points"));
    }

    public void FacebookGameRequest()
    {
        FB.AppRequest(LocalizationText.GetText("invite"), LocalizationText.GetText("invite"));
    }

    // A photo that is not a URL is a file name on the game server.
    private string photoURL(string photo)
    {
        if (string.IsNullOrEmpty(photo) || photo.StartsWith("http"))
        {
            return photo;
        }
        return serverURL + "app/public/" + photo;
    }

    [System.Serializable]
    private class FBProfile
    {
        public string id;
        public string name;
        public string email;
        public string photo;
    }

    [System.Serializable]
    private class FBFriends
    {
        public FBProfile[] data;
    }

    [System.Serializable]
    private class PlayerId
    {
        public int id;
    }

    [System.Serializable]
    private class JFriends
    {
        public JFriend[] array;
    }

    #endregion

    #region Content update

    /// <summary>
    /// Fetches every artist, song, city and concert whose server version is newer than the stored
    /// one, with its photo and charts, then HUD.finishUpdate (also when the server can't be
    /// reached).
    /// </summary>
    public void updateContent()
    {
        StartCoroutine(update());
    }

    private IEnumerator update()
    {
        UnityWebRequest request = UnityWebRequest.Get(serverURL + "update");
        yield return request.Send();
        JUpdateGlobal global = succeeded(request) ? parse<JUpdateGlobal>(request.downloadHandler.text) : null;
        bool complete = global != null;
        List<string> routes = new List<string>();
        if (global != null)
        {
            // Artists first: a song without a photo of its own takes its artist's.
            routes.AddRange(newer("artist", global.artist));
            routes.AddRange(newer("song", global.songs));
            routes.AddRange(newer("city", global.cities));
            routes.AddRange(newer("concert", global.concerts));
        }
        HashSet<string> fetched = new HashSet<string>();
        foreach (string route in routes)
        {
            request = UnityWebRequest.Get(serverURL + route);
            yield return request.Send();
            object item = succeeded(request) ? parseItem(route, request.downloadHandler.text) : null;
            if (item == null)
            {
                complete = false;
                continue;
            }
            foreach (string file in filesOf(item))
            {
                if (string.IsNullOrEmpty(file) || !fetched.Add(file))
                {
                    continue;
                }
                request = UnityWebRequest.Get(serverURL + "app/public/" + file);
                yield return request.Send();
                if (succeeded(request))
                {
                    guard(() => File.WriteAllBytes(localPath(file), request.downloadHandler.data));
                }
            }
            guard(() => store(item));
        }
        // Until the server's content is all fetched, the next launch runs the launch screen and
        // the update again.
        PlayerPrefs.SetInt("start", complete ? 1 : 0);
        HUD.Instance.finishUpdate();
    }

    // Routes ("song/7") of the items whose server version is newer than the stored one.
    private List<string> newer(string table, JUpdate[] items)
    {
        List<string> routes = new List<string>();
        if (items == null)
        {
            return routes;
        }
        foreach (JUpdate item in items)
        {
            List<int> stored = query(r => getInt(r, "version"), "SELECT version FROM " + table + " WHERE id = $p0", toInt(item.id));
            if (stored.Count == 0 || stored[0] < toInt(item.version))
            {
                routes.Add(table + "/" + toInt(item.id));
            }
        }
        return routes;
    }

    private object parseItem(string route, string json)
    {
        switch (route.Substring(0, route.IndexOf('/')))
        {
            case "artist": return parse<JArtist>(json);
            case "song": return parse<Jsong>(json);
            case "city": return parse<JCity>(json);
            default: return parse<JConcert>(json);
        }
    }

    private static string[] filesOf(object item)
    {
        switch (item)
        {
            case JArtist artist: return new[] { artist.photo };
            case Jsong song: return new[] { song.photo, song.midi_easy, song.midi_normal, song.midi_hard };
            case JCity city: return new[] { city.photo };
            case JConcert concert: return new[] { concert.photo };
        }
        return new string[0];
    }

    private void store(object item)
    {
        switch (item)
        {
            case JArtist a:
                execute("INSERT OR REPLACE INTO artist (id, name, photo, version) VALUES ($p0, $p1, $p2, $p3)",
                    toInt(a.id), a.name, localPath(a.photo), toInt(a.version));
                break;

            case Jsong s:
                // available "1": playable from the start (sunlock is a copy of it). A song the
                // player unlocked stays unlocked.
                int unlock = toInt(s.available) == 1 ? 1 : 0;
                string photo = localPath(s.photo);
                if (string.IsNullOrEmpty(photo))
                {
                    Artist artist = getArtist(toInt(s.artist_id));
                    photo = artist != null ? artist.photo : null;
                }
                execute("INSERT OR REPLACE INTO song (id, name, artist_id, time, unlock, exclusive, photo, spotify_url, youtube_url, midi_easy, midi_normal, midi_hard, tempo, version) " +
                    "VALUES ($p0, $p1, $p2, $p3, CASE WHEN $p4 = 1 OR $p0 IN (SELECT song_id FROM unlocked) THEN 1 ELSE 0 END, $p5, $p6, $p7, $p8, $p9, $p10, $p11, $p12, $p13)",
                    toInt(s.id), s.name, toInt(s.artist_id), s.duration, unlock, toInt(s.exclusive) == 1 ? 1 : 0, photo,
                    s.spotify, s.youtube, localPath(s.midi_easy), localPath(s.midi_normal), localPath(s.midi_hard), toFloat(s.tempo), toInt(s.version));
                break;

            case JCity c:
                execute("INSERT OR REPLACE INTO city (id, name, photo, version) VALUES ($p0, $p1, $p2, $p3)",
                    toInt(c.id), c.name, localPath(c.photo), toInt(c.version));
                break;

            case JConcert k:
                int id = toInt(k.id);
                execute("INSERT OR REPLACE INTO concert (id, name, photo, city_id, unlock, unlock_song, required_concert_id, version) VALUES ($p0, $p1, $p2, $p3, $p4, $p5, $p6, $p7)",
                    id, k.name, localPath(k.photo), toInt(k.city_id), toInt(k.available), toInt(k.unlock_song), toInt(k.required_concert_id), toInt(k.version));
                execute("DELETE FROM concert_song WHERE concert_id = $p0", id);
                string[] songs = { k.song_id1, k.song_id2, k.song_id3, k.song_id4, k.song_id5 };
                for (int i = 0; i < songs.Length; i++)
                {
                    if (toInt(songs[i]) != 0)
                    {
                        execute("INSERT INTO concert_song (concert_id, position, song_id) VALUES ($p0, $p1, $p2)", id, i + 1, toInt(songs[i]));
                    }
                }
                break;
        }
    }

    // Downloaded files are kept under the persistent data path by their server file name.
    private static string localPath(string file)
    {
        return string.IsNullOrEmpty(file) ? null : Path.Combine(Application.persistentDataPath, Path.GetFileName(file));
    }

    #endregion

    #region Web helpers

    private static UnityWebRequest post(string url, string json)
    {
        UnityWebRequest request = new UnityWebRequest(url, "POST");
        request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(json));
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        return request;
    }

    private static bool succeeded(UnityWebRequest request)
    {
        return request.responseCode == 200;
    }

    // A failed step is logged and skipped, so the update always reaches its end.
    private static void guard(Action step)
    {
        try
        {
            step();
        }
        catch (Exception e)
        {
            Debug.Log("DBFacade: " + e.Message);
        }
    }

    // Bad JSON reads as null, so a broken answer never stops a coroutine half way.
    private static T parse<T>(string json) where T : class
    {
        try
        {
            return JsonUtility.FromJson<T>(json);
        }
        catch (Exception e)
        {
            Debug.Log("DBFacade: unreadable answer " + e.Message);
            return null;
        }
    }

    private static int toInt(string value)
    {
        int result;
        return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
    }

    private static float toFloat(string value)
    {
        float result;
        return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
    }

    #endregion
}
