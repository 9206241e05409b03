// Stand-in for the game portal's web service (the portal's own server is not part of the project).
// It answers the four GameService.svc resources that the portal client (002) posts, reading and
// writing the XML with that client's own PortalMapper and cipher, and serves the mobile login page
// that LionRushExtensions.GetMobileLoginUrl points at. Players and their world progress are kept in
// memory, and in a file when the setting PORTAL_DATA names one. Authentication headers are ignored.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

using LionRush.PortalAPI;
using LionRush.PortalAPI.Request;
using LionRush.PortalAPI.Response;

namespace Portal
{
    public class PortalServer
    {
        public class State
        {
            /// <summary>Player id → nickname, for each player signed in through the login page.</summary>
            public Dictionary<string, string> Players = new Dictionary<string, string>();
            /// <summary>"{player id}/{world id}" → what GetWorldProgress answers.</summary>
            public Dictionary<string, GetWorldProgressResponse> Progress = new Dictionary<string, GetWorldProgressResponse>();
        }

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true };
        private readonly PortalMapper mapper = new PortalMapper(new PortalCipher(PortalAPI.CipherPhrase));
        private readonly string file;
        private readonly State state = new State();
        private HttpListener listener;

        public PortalServer(string file = null)
        {
            this.file = file;
            if (file != null && File.Exists(file)) state = JsonSerializer.Deserialize<State>(File.ReadAllText(file), JsonOptions);
        }

        /// <summary>Port: the first argument, else PORTAL_PORT, else 8765.</summary>
        public static void Main(string[] args)
        {
            int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("PORTAL_PORT") ?? "8765");
            new PortalServer(Environment.GetEnvironmentVariable("PORTAL_DATA")).Start(port);
            Console.WriteLine("Portal stand-in listening on http://127.0.0.1:{0}/", port);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        /// <summary>One request at a time, so the state needs no lock.</summary>
        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try
                {
                    Answer(context.Request, context.Response);
                    context.Response.Close();
                }
                catch (Exception exception) { Console.WriteLine(exception.Message); }
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            if (path.EndsWith("/secure/m-login.aspx"))
            {
                // The page signs a new player in and sends the web view on, as its login_user script would.
                string playerId = Guid.NewGuid().ToString("N");
                state.Players[playerId] = "Player" + (state.Players.Count + 1);
                Save();
                response.Redirect("uniwebview://login_ok?playerId=" + playerId);
                return;
            }
            string resource = path.Substring(path.LastIndexOf('/') + 1);
            PortalResponse answer = null;
            try
            {
                if (request.HttpMethod == PortalJob.HttpMethod && path.EndsWith("/" + PortalJob.ServicePath + "/" + resource))
                    answer = Reply(resource, new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd());
            }
            catch (Exception exception)
            {
                // A request the mapper cannot read (not XML, a field that is not ciphered as it should be).
                Console.WriteLine(exception.Message);
                response.StatusCode = 400;
                return;
            }
            if (answer == null)
            {
                response.StatusCode = 404;
                return;
            }
            byte[] data = Encoding.UTF8.GetBytes(mapper.ToXML(answer));
            response.ContentType = PortalJob.ContentType;
            response.OutputStream.Write(data, 0, data.Length);
        }

        private PortalResponse Reply(string resource, string xml)
        {
            switch (resource)
            {
                case "MaxDashLogin":
                    // The request names no player: the portal's session is a sign-in through the login page.
                    return new LoginResponse { Error = state.Players.Count == 0 ? "No player has signed in" : null };
                case "MaxDashGetPlayerProfile":
                    var profile = (GetPlayerProfileRequest)mapper.FromXML(xml, typeof(GetPlayerProfileRequest));
                    return new GetPlayerProfileResponse { Error = Unknown(profile?.PlayerID), NickName = Known(profile?.PlayerID) ? state.Players[profile.PlayerID] : null };
                case "MaxDashGetWorldProgress":
                    var get = (GetWorldProgressRequest)mapper.FromXML(xml, typeof(GetWorldProgressRequest));
                    if (!Known(get?.PlayerID)) return new GetWorldProgressResponse { Error = Unknown(get?.PlayerID) };
                    GetWorldProgressResponse progress;
                    return state.Progress.TryGetValue(get.PlayerID + "/" + get.WorldID, out progress) ? progress : new GetWorldProgressResponse { WorldID = get.WorldID, TreasurePoints = 0 };
                case "MaxDashSetWorldProgress":
                    var set = (SetWorldProgressRequest)mapper.FromXML(xml, typeof(SetWorldProgressRequest));
                    if (!Known(set?.PlayerID)) return new SetWorldProgressResponse { Error = Unknown(set?.PlayerID) };
                    string key = set.PlayerID + "/" + set.WorldID;
                    GetWorldProgressResponse stored;
                    int treasurePoints = state.Progress.TryGetValue(key, out stored) ? stored.TreasurePoints ?? 0 : 0;
                    // Everything is replaced except TreasurePoints: the request carries a delta to it.
                    state.Progress[key] = new GetWorldProgressResponse
                    {
                        WorldID = set.WorldID, Score = set.Score, TreasurePoints = treasurePoints + (set.TreasurePoints ?? 0), CharacterID = set.CharacterID,
                        Spin = set.Spin, Inventory = set.Inventory, Stats = set.Stats, Quest = set.Quest
                    };
                    Save();
                    return new SetWorldProgressResponse { ProgressStatus = true };
            }
            return null;
        }

        private bool Known(string playerId)
        {
            return playerId != null && state.Players.ContainsKey(playerId);
        }

        private string Unknown(string playerId)
        {
            return Known(playerId) ? null : "Unknown player: " + playerId;
        }

        private void Save()
        {
            if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(state, JsonOptions));
        }
    }
}
