// Stand-in for the game's server, not the real one: serves the sample content of its data folder and keeps
// players and matches in memory (seeded from content.json), answering scores and ranks from them. Routes:
// update, artist/song/city/concert/{id}, app/public/{file}, ads, POST player, POST match, gposition/{player},
// POST friends, rglobal/{song}/{player}, POST fglobal/{song}/{player}, topglobal/{song}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
    public sealed class Server : IDisposable
    {
        class Player { public int id; public string name, email, photo, facebook_id; }
        class Match { public int player_id, song_id, score, combo, notes; }

        static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = true,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString,
        };

        readonly HttpListener listener = new HttpListener();
        readonly object gate = new object();
        bool stopped;
        readonly string publicDir;
        readonly JsonObject content;
        readonly List<Player> players = new List<Player>();
        readonly List<Match> matches = new List<Match>();

        /// <summary>Base URL with a trailing slash, e.g. http://127.0.0.1:8080/.</summary>
        public string Url { get; }

        /// <summary>Starts serving the data folder beside the binary on 127.0.0.1:port (0 picks a free port).</summary>
        public static Server Start(int port) => new Server(port);

        Server(int port)
        {
            string dataDir = Path.Combine(AppContext.BaseDirectory, "data");
            publicDir = Path.Combine(dataDir, "public");
            content = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "content.json"))).AsObject();
            players.AddRange(content["players"].Deserialize<Player[]>(Json));
            matches.AddRange(content["matches"].Deserialize<Match[]>(Json));

            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Loop);
        }

        public void Stop()
        {
            lock (gate)
            {
                if (stopped) return;
                stopped = true;
            }
            listener.Close();
        }

        public void Dispose() => Stop();

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            var res = ctx.Response;
            try
            {
                string body = null;
                if (ctx.Request.HasEntityBody)
                    using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
                string[] seg = ctx.Request.Url.AbsolutePath.Trim('/').Split('/');
                bool post = ctx.Request.HttpMethod == "POST";
                int status = 200;
                byte[] data;
                string type = "application/json";
                lock (gate)
                {
                    object result = Route(seg, post, body, ref type);
                    if (result == null) { status = 404; result = "{\"error\":\"not found\"}"; }
                    data = result as byte[] ?? Encoding.UTF8.GetBytes(result as string ?? JsonSerializer.Serialize(result, Json));
                }
                res.StatusCode = status;
                res.ContentType = type;
                res.ContentLength64 = data.Length;
                res.OutputStream.Write(data, 0, data.Length);
            }
            catch (Exception e)
            {
                try
                {
                    res.StatusCode = e is JsonException || e is FormatException ? 400 : 500;
                    byte[] msg = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new { error = e.Message }));
                    res.OutputStream.Write(msg, 0, msg.Length);
                }
                catch (Exception) { }
            }
            finally
            {
                try { res.Close(); } catch (Exception) { }
            }
        }

        /// <summary>The answer for a request: a string or byte[] sent as is, any other object as JSON, null for
        /// 404.</summary>
        object Route(string[] seg, bool post, string body, ref string type)
        {
            string name = seg[0];
            string a = seg.Length > 1 ? seg[1] : null, b = seg.Length > 2 ? seg[2] : null;
            switch (post ? "POST " + name : name)
            {
                case "update":
                    // Every item's id and version, under the keys JUpdateGlobal reads ("artist", not "artists").
                    var update = new JsonObject();
                    foreach (var (key, list) in new[] { ("artist", "artists"), ("songs", "songs"), ("cities", "cities"), ("concerts", "concerts") })
                        update[key] = new JsonArray(content[list].AsArray()
                            .Select(x => (JsonNode)new JsonObject { ["id"] = x["id"].ToString(), ["version"] = x["version"].ToString() }).ToArray());
                    return update.ToJsonString();
                case "artist": return Find("artists", a);
                case "song": return Find("songs", a);
                case "city": return Find("cities", a);
                case "concert": return Find("concerts", a);
                case "ads": return content["ads"].ToJsonString();
                case "app" when a == "public" && b != null:
                    string path = Path.Combine(publicDir, Path.GetFileName(Uri.UnescapeDataString(b)));
                    if (!File.Exists(path)) return null;
                    type = path.EndsWith(".png") ? "image/png" : path.EndsWith(".mid") ? "audio/midi" : "application/octet-stream";
                    return File.ReadAllBytes(path);
                case "POST player":
                    var p = JsonSerializer.Deserialize<Player>(body, Json);
                    var known = string.IsNullOrEmpty(p.facebook_id) ? null : players.FirstOrDefault(x => x.facebook_id == p.facebook_id);
                    if (known == null)
                    {
                        p.id = players.Select(x => x.id).DefaultIfEmpty(0).Max() + 1;
                        players.Add(known = p);
                    }
                    else
                    {
                        known.name = p.name ?? known.name;
                        known.email = p.email ?? known.email;
                        known.photo = p.photo ?? known.photo;
                    }
                    return known;
                case "POST match":
                    matches.Add(JsonSerializer.Deserialize<Match>(body, Json));
                    return "{}";
                case "gposition":
                    return Ranked().FirstOrDefault(r => r.player_id.ToString() == a);
                case "POST friends":
                    var ids = FacebookIds(body);
                    return new
                    {
                        array = Ranked().Where(r => ids.Contains(PlayerOf(r.player_id).facebook_id))
                            .Select(r => new { facebook_id = PlayerOf(r.player_id).facebook_id, r.rank, r.score }).ToArray()
                    };
                case "rglobal" when a != null:
                    // Every player's best on the song, the asking player (b) among them.
                    return SongRanks(a, x => true);
                case "POST fglobal" when b != null:
                    var friends = FacebookIds(body);
                    return SongRanks(a, x => x.id.ToString() == b || friends.Contains(x.facebook_id));
                case "topglobal" when a != null:
                    return SongRanks(a, x => true).Take(10).ToArray();
            }
            return null;
        }

        string Find(string list, string id) => content[list].AsArray().FirstOrDefault(x => x["id"].ToString() == id)?.ToJsonString();

        Player PlayerOf(int id) => players.First(x => x.id == id);

        static HashSet<string> FacebookIds(string body) =>
            new HashSet<string>(JsonNode.Parse(body)["array"].AsArray().Select(f => (string)f["facebook_id"]));

        record Rank(int player_id, string photo, string name, int score, int rank);

        /// <summary>The player's best score on each song he played.</summary>
        IEnumerable<(int song, int score)> Bests(Player p) => matches
            .Where(m => m.player_id == p.id)
            .GroupBy(m => m.song_id, (song, ms) => (song, ms.Max(m => m.score)));

        /// <summary>Every player by total points (sum of his best scores), best first, ranks 1..n.</summary>
        List<Rank> Ranked() => Ranks(players.Select(p => (p, Bests(p).Sum(b => b.score))));

        /// <summary>The best scores on one song of the players that pass the filter and played it, best
        /// first, ranks 1..n.</summary>
        List<Rank> SongRanks(string song, Func<Player, bool> filter)
        {
            int id = int.Parse(song);
            return Ranks(players.Where(filter)
                .SelectMany(p => Bests(p).Where(b => b.song == id).Select(b => (p, b.score))));
        }

        static List<Rank> Ranks(IEnumerable<(Player p, int score)> scores) => scores
            .OrderByDescending(t => t.score).ThenBy(t => t.p.id)
            .Select((t, i) => new Rank(t.p.id, t.p.photo, t.p.name, t.score, i + 1)).ToList();
    }
}
