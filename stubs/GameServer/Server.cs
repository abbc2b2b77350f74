// Stand-in for the game's server, not the real one: serves the sample content of its data folder and keeps
// players, matches and best scores in memory. Routes as in the team contract (content update, artist, song,
// city, concert, app/public files, player, match, gposition, friends, ads, rglobal, fglobal, topglobal).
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
        class Best { public int score, combo, notes; }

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
        readonly Dictionary<(int player, int song), Best> best = new Dictionary<(int, int), Best>();

        /// <summary>Base URL with a trailing slash, e.g. http://127.0.0.1:8080/.</summary>
        public string Url { get; }
        public int Port { get; }

        /// <summary>Starts serving on 127.0.0.1:port (0 picks a free port); dataDir defaults to the data
        /// folder beside the binary.</summary>
        public static Server Start(int port = 8080, string dataDir = null) => new Server(port, dataDir);

        Server(int port, string dataDir)
        {
            dataDir ??= Path.Combine(AppContext.BaseDirectory, "data");
            publicDir = Path.Combine(dataDir, "public");
            content = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "content.json"))).AsObject();
            foreach (JsonNode p in content["players"].AsArray())
                players.Add(p.Deserialize<Player>(Json));
            foreach (JsonNode s in content["scores"].AsArray())
                best[((int)s["player_id"], (int)s["song_id"])] = s.Deserialize<Best>(Json);

            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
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
                        p.id = players.Max(x => x.id) + 1;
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
                    var m = JsonNode.Parse(body);
                    var key2 = ((int)Num(m["player_id"]), (int)Num(m["song_id"]));
                    var played = new Best { score = Num(m["score"]), combo = Num(m["combo"]), notes = Num(m["notes"]) };
                    if (!best.TryGetValue(key2, out var old) || played.score > old.score) best[key2] = played;
                    return "{}";
                case "gposition":
                    return Ranked().FirstOrDefault(r => r.player_id.ToString() == a);
                case "POST friends":
                    var ids = FacebookIds(body);
                    return new
                    {
                        array = Ranked().Where(r => ids.Contains(PlayerOf(r.player_id).facebook_id))
                            .Select(r => new { facebook_id = PlayerOf(r.player_id).facebook_id, r.rank, r.score, level = 0 }).ToArray()
                    };
                case "rglobal" when a != null:
                    return SongRanks(a, x => true);
                case "POST fglobal" when b != null:
                    var friends = FacebookIds(body);
                    return SongRanks(a, x => x.id.ToString() == b || friends.Contains(x.facebook_id));
                case "topglobal" when a != null:
                    return SongRanks(a, x => true).Take(10).ToArray();
            }
            return null;
        }

        static int Num(JsonNode n) => n == null ? 0 : n.GetValueKind() == JsonValueKind.String ? int.Parse((string)n) : (int)n;

        string Find(string list, string id) => content[list].AsArray().FirstOrDefault(x => x["id"].ToString() == id)?.ToJsonString();

        Player PlayerOf(int id) => players.First(x => x.id == id);

        static HashSet<string> FacebookIds(string body) =>
            new HashSet<string>(JsonNode.Parse(body)["array"].AsArray().Select(f => (string)f["facebook_id"]));

        record Rank(int player_id, string photo, string name, int score, int rank);

        /// <summary>Every player by total points (sum of best scores), best first, ranks 1..n.</summary>
        List<Rank> Ranked() => players
            .Select(p => (p, total: best.Where(kv => kv.Key.player == p.id).Sum(kv => kv.Value.score)))
            .OrderByDescending(t => t.total).ThenBy(t => t.p.id)
            .Select((t, i) => new Rank(t.p.id, t.p.photo, t.p.name, t.total, i + 1)).ToList();

        /// <summary>Best scores on one song of the players that pass the filter, best first, ranks 1..n.</summary>
        Rank[] SongRanks(string song, Func<Player, bool> filter) => players
            .Where(p => filter(p) && best.ContainsKey((p.id, int.Parse(song))))
            .Select(p => (p, score: best[(p.id, int.Parse(song))].score))
            .OrderByDescending(t => t.score).ThenBy(t => t.p.id)
            .Select((t, i) => new Rank(t.p.id, t.p.photo, t.p.name, t.score, i + 1)).ToArray();
    }
}
