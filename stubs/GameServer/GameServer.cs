// Plain stand-in of the game's server, written from the game's calls (VersionManager, GameDataManager) and
// the answer shapes in src/Assets/_Scripts/Data/ServerData, mirrored here by field name. An HttpListener on
// loopback; every call is a POST of a form:
//   versions/, sync/                the content sets, read from the data folder on each call
//   leaderboard/                    score, commodity: a new row for the play session, and the board around it
//   leaderboard/submit/             id, score, commodity, guid, initials, email, firstname, secondname,
//                                   company, optIn, optOut: fills the row's details, and the board around it
//   share/                          score, commodity, name, history: a new code and its links
//   challenge/                      code: the sharer's session for a shared code, status CLOSED otherwise
// and GET play/CODE, the page a share link opens. Leaderboard and codes are kept in memory; one thread
// answers the calls in turn.
// Usage: GameServer [port (8080)] [data folder (the game's src/Resources/Data)]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        private const int CLOSED = 0;
        private const int OPEN = 1;
        private const int BOARD_ROWS = 6;
        private const string CODE_CHARACTERS = "abcdefghjkmnpqrstuvwxyz23456789";

        private static readonly JsonSerializerOptions __json = new JsonSerializerOptions
        {
            IncludeFields = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
        };

        public readonly string url;
        public readonly string dataFolder;

        private readonly HttpListener _listener = new HttpListener();
        private readonly List<Entry> _entries = new List<Entry>();
        private readonly Dictionary<string, ChallengeServerData> _challenges = new Dictionary<string, ChallengeServerData>();
        private readonly Random _random = new Random();

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            Server server = new Server(port, args.Length > 1 ? args[1] : null);
            server.Start();
            Console.WriteLine("GameServer on " + server.url + ", data from " + server.dataFolder);
            Thread.Sleep(Timeout.Infinite);
        }

        public Server(int port, string dataFolder = null)
        {
            url = "http://127.0.0.1:" + port + "/";
            this.dataFolder = Path.GetFullPath(dataFolder ?? FindGameData());
            _listener.Prefixes.Add(url);
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        // The game's own src/Resources/Data, above the current folder or the executable's.
        private static string FindGameData()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string data = Path.Combine(dir.FullName, "src", "Resources", "Data");
                    if (File.Exists(Path.Combine(data, "versions.json")))
                    {
                        return data;
                    }
                }
            }
            throw new DirectoryNotFoundException("No src/Resources/Data found: name the data folder after the port.");
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is IOException)
                {
                    Console.WriteLine("GameServer: " + e.Message);
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.Trim('/') + "/";
            Dictionary<string, string> form = ReadForm(context.Request);
            string body;
            int status = 200;
            try
            {
                body = Route(path, form);
                if (body == null)
                {
                    status = 404;
                    body = "Not found";
                }
            }
            catch (Exception e)
            {
                status = 400;
                body = e.Message;
            }
            Console.WriteLine("GameServer " + context.Request.HttpMethod + " /" + path + " " + status);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = body.StartsWith("{") ? "application/json" : "text/plain";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private string Route(string path, Dictionary<string, string> form)
        {
            switch (path)
            {
                case "versions/":
                    return File.ReadAllText(Path.Combine(dataFolder, "versions.json"));
                case "sync/":
                    return Json(Sync());
                case "leaderboard/":
                    return Json(Board(NewEntry(form)));
                case "leaderboard/submit/":
                    return Json(Board(Submit(form)));
                case "share/":
                    return Json(Share(form));
                case "challenge/":
                    ChallengeServerData challenge;
                    return _challenges.TryGetValue(Field(form, "code").Trim().ToLower(), out challenge)
                        ? Json(challenge)
                        : Json(new ChallengeServerData { status = CLOSED });
            }
            string code = path.StartsWith("play/") ? path.Substring(5).TrimEnd('/') : string.Empty;
            ChallengeServerData shared;
            if (!_challenges.TryGetValue(code, out shared))
            {
                return null;
            }
            return shared.title + ": $" + shared.score.ToString("#,0") + " trading " + shared.commodity
                + ". Enter the code " + code + " on the game's home screen to play it.";
        }

        //*** CONTENT SETS *********************************************************//

        // Every set that versions.json lists, from the file the game ships it in: GLOBAL is global.json,
        // OIL_MACRO is events/oil/macro.json (as VersionManager copies them).
        private SyncServerData Sync()
        {
            VersionServerData versions = JsonSerializer.Deserialize<VersionServerData>(File.ReadAllText(Path.Combine(dataFolder, "versions.json")), __json);
            SyncServerData sync = new SyncServerData { status = OPEN, json_sets = new List<SyncItemData>() };
            foreach (VersionItemData version in versions.data)
            {
                string[] parts = version.type.ToLower().Split('_');
                string file = parts.Length == 1 ? parts[0] + ".json" : Path.Combine("events", parts[0], parts[1] + ".json");
                sync.json_sets.Add(new SyncItemData { type = version.type, json = File.ReadAllText(Path.Combine(dataFolder, file)) });
            }
            return sync;
        }

        //*** LEADERBOARD **********************************************************//

        private Entry NewEntry(Dictionary<string, string> form)
        {
            Entry entry = new Entry { id = _entries.Count + 1, commodity = Field(form, "commodity"), score = int.Parse(Field(form, "score")) };
            _entries.Add(entry);
            return entry;
        }

        // The session's row (id) takes the form's details; without one the form makes a new row.
        private Entry Submit(Dictionary<string, string> form)
        {
            int id;
            int.TryParse(Field(form, "id"), out id);
            Entry entry = _entries.FirstOrDefault(e => e.id == id) ?? NewEntry(form);
            entry.guid = Field(form, "guid");
            entry.initials = Field(form, "initials");
            entry.email = Field(form, "email");
            entry.firstname = Field(form, "firstname");
            entry.secondname = Field(form, "secondname");
            entry.company = Field(form, "company");
            entry.optIn = Field(form, "optIn") == "true";
            entry.optOut = Field(form, "optOut") == "true";
            return entry;
        }

        // The commodity's sessions by score, equal scores sharing a rank: the top rows, and the player's
        // neighbours when the player is further down.
        private LeaderboardServerData Board(Entry player)
        {
            List<Entry> ranked = _entries.Where(e => e.commodity == player.commodity).OrderByDescending(e => e.score).ThenBy(e => e.id).ToList();
            int index = ranked.IndexOf(player);
            IEnumerable<int> rows = index < BOARD_ROWS
                ? Enumerable.Range(0, Math.Min(BOARD_ROWS, ranked.Count))
                : new[] { 0, 1, 2, index - 1, index, index + 1 }.Where(i => i < ranked.Count);
            return new LeaderboardServerData
            {
                status = OPEN,
                player_position = Rank(ranked, player),
                total_scores = ranked.Count,
                leaderboard = rows.Select(i => new ResultsLeaderboardRow
                {
                    id = ranked[i].id,
                    rank = Rank(ranked, ranked[i]),
                    name = ranked[i].initials,
                    score = ranked[i].score,
                    is_player_row = ranked[i] == player
                }).ToList()
            };
        }

        private static int Rank(List<Entry> ranked, Entry entry)
        {
            return 1 + ranked.Count(e => e.score > entry.score);
        }

        //*** SHARE AND CHALLENGE **************************************************//

        private ShareServerData Share(Dictionary<string, string> form)
        {
            string code;
            do
            {
                code = new string(Enumerable.Range(0, 5).Select(i => CODE_CHARACTERS[_random.Next(CODE_CHARACTERS.Length)]).ToArray());
            }
            while (_challenges.ContainsKey(code));

            string history = Field(form, "history");
            ChallengeServerData challenge = new ChallengeServerData
            {
                status = OPEN,
                commodity = Field(form, "commodity"),
                name = Field(form, "name"),
                score = int.Parse(Field(form, "score")),
                preset = string.Empty,
                history = history == string.Empty ? new List<TimelineHistoricPoint>() : JsonSerializer.Deserialize<List<TimelineHistoricPoint>>(history, __json)
            };
            challenge.title = challenge.name + "'s challenge";
            _challenges[code] = challenge;

            string link = url + "play/" + code;
            string text = "Can you beat my $" + challenge.score.ToString("#,0") + " trading " + challenge.commodity + "? Challenge code " + code + ".";
            return new ShareServerData
            {
                status = OPEN,
                code = code,
                url = link.Substring(link.IndexOf("//") + 2),
                url_full = link,
                email = "mailto:?subject=" + Uri.EscapeDataString("A trading challenge") + "&body=" + Uri.EscapeDataString(text + "\n\n" + link),
                facebook = "https://www.facebook.com/sharer/sharer.php?u=" + Uri.EscapeDataString(link),
                twitter = "https://twitter.com/intent/tweet?url=" + Uri.EscapeDataString(link) + "&text=" + Uri.EscapeDataString(text),
                linkedin = "https://www.linkedin.com/shareArticle?mini=true&url=" + Uri.EscapeDataString(link) + "&title=" + Uri.EscapeDataString(text)
            };
        }

        //*** FORMS AND JSON *******************************************************//

        private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            if (!request.HasEntityBody)
            {
                return form;
            }
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=', 2);
                form[Decode(parts[0])] = parts.Length > 1 ? Decode(parts[1]) : string.Empty;
            }
            return form;
        }

        private static string Decode(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }

        private static string Field(Dictionary<string, string> form, string name)
        {
            string value;
            return form.TryGetValue(name, out value) ? value : string.Empty;
        }

        private static string Json(object answer)
        {
            return JsonSerializer.Serialize(answer, answer.GetType(), __json);
        }

        private class Entry
        {
            public int id;
            public string commodity;
            public int score;
            public string guid;
            public string initials = string.Empty;
            public string email;
            public string firstname;
            public string secondname;
            public string company;
            public bool optIn;
            public bool optOut;
        }
    }

    // The answers' shapes: the game's ServerData classes, by field name.
    public class VersionServerData { public int status; public float app_version; public List<VersionItemData> data; }
    public class VersionItemData { public string type; public int number; }
    public class SyncServerData { public int status; public List<SyncItemData> json_sets; }
    public class SyncItemData { public string type; public string json; }
    public class TimelineHistoricPoint { public int i; public float c; }
    public class ResultsLeaderboardRow { public int id; public int rank; public string name; public int score; public bool is_player_row; }

    public class LeaderboardServerData
    {
        public int status;
        public int player_position;
        public int total_scores;
        public List<ResultsLeaderboardRow> leaderboard;
    }

    public class ShareServerData
    {
        public int status;
        public string code;
        public string url;
        public string url_full;
        public string email;
        public string linkedin;
        public string twitter;
        public string facebook;
    }

    public class ChallengeServerData
    {
        public int status;
        public string commodity;
        public string name;
        public string title;
        public int score;
        public string preset;
        public List<TimelineHistoricPoint> history;
    }
}
