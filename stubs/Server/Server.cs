// Stand-in for the game services' web server, for running the client without the real service.
// A small HTTP program on 127.0.0.1 that answers the calls the client makes (the drAPI table's
// paths, the master-server name look-ups, and the pictures its records name, as a blank image).
// Its state lives in memory, seeded from seed.json beside it, and every answer is computed from
// that state. The client's address is fixed, so it reaches this program through https_proxy: each
// request comes through a CONNECT tunnel inside TLS, with a certificate for api.example made at
// start and written beside the program, which the client trusts through SSL_CERT_FILE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

/// <summary>
/// Accept serves one connection at a time on a background thread. Serve reads a single request: a
/// CONNECT answers, opens TLS and reads the inner request. Otherwise query and body fields are
/// merged, with body fields replacing query fields of the same name. Handle runs under a lock on
/// state. Call first checks versionId and secretKey, then counts down any known session. Calls that
/// need no user are answered before the session check. A Refused becomes a success=false answer, an
/// unknown call gives 404, and any other exception gives 500 with its message. Wallet and store
/// changes also need a single-use token from Spend.
/// </summary>
public class Server
{
    class Refused : Exception { public Refused(string message) : base(message) { } }
    class Session { public int userId; public int callsLeft; }
    class Token { public int userId; public DateTime expires; }

    static readonly byte[] BlankPng = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

    static readonly X509Certificate2 certificate = MakeCertificate();

    readonly JsonObject state;
    readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
    readonly Dictionary<string, Token> tokens = new Dictionary<string, Token>();
    readonly Random random = new Random();
    TcpListener listener;

    public int Port { get; private set; }

    public Server(string seedPath)
    {
        state = JsonNode.Parse(File.ReadAllText(seedPath)).AsObject();
    }

    public static void Main(string[] args)
    {
        Server server = new Server(Path.Combine(AppContext.BaseDirectory, "seed.json"));
        server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        string certificateFile = Path.Combine(AppContext.BaseDirectory, "api.example.pem");
        File.WriteAllText(certificateFile, CertificatePem);
        Console.WriteLine("Services server stand-in listening on http://127.0.0.1:" + server.Port + "/, certificate in " + certificateFile);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Listens on 127.0.0.1 at the port (0: a free one, then in Port).</summary>
    public void Start(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public void Stop() { listener.Stop(); }

    /// <summary>The certificate shown for api.example, as PEM, for the client's SSL_CERT_FILE.</summary>
    public static string CertificatePem { get { return certificate.ExportCertificatePem(); } }

    static X509Certificate2 MakeCertificate()
    {
        CertificateRequest request = new CertificateRequest("CN=api.example", ECDsa.Create(ECCurve.NamedCurves.nistP256), HashAlgorithmName.SHA256);
        SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
        names.AddDnsName("api.example");
        request.CertificateExtensions.Add(names.Build());
        return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
    }

    void Accept()
    {
        while (true)
        {
            TcpClient client;
            try { client = listener.AcceptTcpClient(); }
            catch (SocketException) { return; }
            catch (InvalidOperationException) { return; }
            using (client)
            {
                try { Serve(client.GetStream()); }
                catch (IOException) { }
                catch (AuthenticationException) { }
            }
        }
    }

    /// <summary>Reads one request (the target may be a proxy's absolute address) and answers it; a CONNECT opens TLS and serves the request inside.</summary>
    void Serve(Stream stream)
    {
        StreamReader reader = new StreamReader(stream, Encoding.ASCII);
        string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
        if (requestLine.Length < 2) return;
        int length = 0;
        string header;
        while (!string.IsNullOrEmpty(header = reader.ReadLine()))
            if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(header.Substring(15).Trim());
        char[] body = new char[length];
        for (int read = 0; read < length;) read += reader.Read(body, read, length - read);
        if (requestLine[0] == "CONNECT")
        {
            byte[] established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
            stream.Write(established, 0, established.Length);
            using (SslStream tls = new SslStream(stream))
            {
                tls.AuthenticateAsServer(certificate);
                Serve(tls);
            }
            return;
        }

        Uri target = new Uri(new Uri("http://127.0.0.1/"), requestLine[1]);
        Dictionary<string, string> fields = Fields(target.Query.TrimStart('?'));
        foreach (var pair in Fields(new string(body))) fields[pair.Key] = pair.Value;

        int status = 200;
        string type = "application/json";
        byte[] content;
        lock (state)
        {
            // Only requests inside TLS are served, as by an https-only service; plain HTTP gets Not Found.
            try { content = stream is SslStream ? Handle(target.AbsolutePath, fields, ref type) : null; }
            catch (KeyNotFoundException) { content = null; }
            catch (Exception e) { status = 500; type = "text/plain"; content = Encoding.UTF8.GetBytes(e.Message); }
        }
        if (content == null) { status = 404; type = "text/plain"; content = Encoding.UTF8.GetBytes("Not Found"); }
        string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : status == 404 ? " Not Found" : " Internal Server Error") + "\r\nContent-Type: " + type
            + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
        byte[] headBytes = Encoding.ASCII.GetBytes(head);
        stream.Write(headBytes, 0, headBytes.Length);
        stream.Write(content, 0, content.Length);
    }

    static Dictionary<string, string> Fields(string encoded)
    {
        var fields = new Dictionary<string, string>();
        foreach (string pair in encoded.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = eq < 0 ? pair : pair.Substring(0, eq), value = eq < 0 ? "" : pair.Substring(eq + 1);
            fields[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
        }
        return fields;
    }

    byte[] Handle(string path, Dictionary<string, string> f, ref string type)
    {
        if (path.StartsWith("/img/")) { type = "image/png"; return BlankPng; }
        if (path.StartsWith("/api/ip/resolve/hostname/"))
        {
            type = "text/plain";
            JsonNode address = state["hosts"][path.Substring(25)];
            return address == null ? null : Encoding.UTF8.GetBytes(address.ToString());
        }
        if (!path.StartsWith("/api/")) return null;
        JsonObject answer;
        try
        {
            JsonNode result = Call(path.Substring(5), f);
            answer = new JsonObject { ["success"] = true, ["result"] = result };
        }
        catch (Refused e) { answer = new JsonObject { ["success"] = false, ["error"] = e.Message }; }
        return Encoding.UTF8.GetBytes(answer.ToJsonString());
    }

    JsonArray Users { get { return state["users"].AsArray(); } }

    JsonObject User(int userId)
    {
        return Users.Select(u => u.AsObject()).FirstOrDefault(u => (int)u["userId"] == userId) ?? throw new Refused("Unknown user " + userId);
    }

    static string Get(Dictionary<string, string> f, string name)
    {
        return f.TryGetValue(name, out string value) ? value : throw new Refused("Missing field " + name);
    }

    static int Int(Dictionary<string, string> f, string name)
    {
        return int.TryParse(Get(f, name), out int value) ? value : throw new Refused("Field " + name + " is not a number");
    }

    static JsonArray Array(IEnumerable<JsonNode> nodes) { return new JsonArray(nodes.ToArray()); }

    /// <summary>One API call: the game's key is checked, then calls that need a user need a session.</summary>
    JsonNode Call(string call, Dictionary<string, string> f)
    {
        JsonObject game = state["game"].AsObject();
        if (!f.TryGetValue("versionId", out string version) || version != game["versionId"].ToString()
            || !f.TryGetValue("secretKey", out string key) || key != game["secretKey"].ToString())
            throw new Refused("Unknown versionId or secretKey");

        Session session = null;
        if (f.TryGetValue("_IDE_SESSION_ID", out string sessionId) && sessions.TryGetValue(sessionId, out session))
            if (--session.callsLeft < 0) throw new Refused("No API calls left for this session");

        switch (call)
        {
            case "v1/utilities/get-session/":
                JsonObject known = Users.Select(u => u.AsObject()).FirstOrDefault(u =>
                    u["username"].ToString() == Get(f, "username") && u["password"].ToString() == Get(f, "password"));
                if (known == null) throw new Refused("Wrong username or password");
                string id = Guid.NewGuid().ToString("N");
                sessions[id] = new Session { userId = (int)known["userId"], callsLeft = (int)game["apiCallsPerSession"] };
                return id;
            case "v1/utilities/get-time/":
                return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            case "v1/achievements/get-game-achievements/":
                return state["achievements"].DeepClone();
            case "v1/leaderboard/get-leaderboard-info/":
                JsonObject info = Board(f).DeepClone().AsObject();
                info.Remove("entries");
                return info;
            case "v2/storefront/list/":
                JsonObject store = Store(Int(f, "storeId"));
                return new JsonObject { ["storeId"] = store["storeId"].DeepClone(), ["name"] = store["name"].DeepClone(),
                    ["items"] = Array(store["items"].AsArray().Select(i => new JsonObject { ["item"] = i.DeepClone() })) };
        }

        if (session == null) throw new Refused("No session: log in first");
        JsonObject me = User(session.userId);
        JsonObject them = f.ContainsKey("userId") ? User(Int(f, "userId")) : me;
        switch (call)
        {
            case "v1/utilities/get-api-count/":
                return new JsonObject { ["count"] = session.callsLeft };
            case "v1/profiles/get-user-profile/":
                return Profile(them);
            case "v1/friends/get-app-friends/":
                return Array(me["friends"].AsArray().Select(i => Profile(User((int)i))));
            case "v1/friends/get-all-friends/":
                return Array(me["friends"].AsArray().Select(i => User((int)i)["platformProfile"])
                    .Concat(me["socialFriends"].AsArray()).Select(p => new JsonObject { ["platformProfile"] = p.DeepClone() }));
            case "v1/achievements/award/":
                JsonObject award = Achievement(Int(f, "achievementId"));
                JsonArray mine = me["achievements"].AsArray();
                JsonNode had = mine.FirstOrDefault(a => (int)a["id"] == (int)award["id"]);
                if (had == null)
                {
                    had = new JsonObject { ["id"] = (int)award["id"], ["date"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") };
                    mine.Add(had);
                    me["gamerScore"] = (int)me["gamerScore"] + (int)award["score"];
                }
                JsonObject awarded = award.DeepClone().AsObject();
                awarded["date"] = had["date"].DeepClone();
                return awarded;
            case "v1/achievements/unaward/":
                int unaward = Int(f, "achievementId");
                JsonArray list = me["achievements"].AsArray();
                JsonNode gone = list.FirstOrDefault(a => (int)a["id"] == unaward);
                if (gone == null) return 0;
                list.Remove(gone);
                me["gamerScore"] = (int)me["gamerScore"] - (int)Achievement(unaward)["score"];
                return 1;
            case "v1/achievements/get-user-achievements/":
                return Array(them["achievements"].AsArray().Select(a =>
                {
                    JsonObject full = Achievement((int)a["id"]).DeepClone().AsObject();
                    full["date"] = a["date"].DeepClone();
                    return full;
                }));
            case "v1/datastore/save-user-data/":
                them["data"] = Get(f, "data");
                return 1;
            case "v1/datastore/get-user-data/":
                return them["data"].ToString();
            case "v1/datastore/clear/":
                bool hadData = me["data"].ToString().Length > 0;
                me["data"] = "";
                return hadData ? 1 : 0;
            case "v1/leaderboard/get-top-scores/":
                return Array(Ranked(Board(f), Friends(f, me)).Skip(Int(f, "offset")).Take(Int(f, "size")));
            case "v1/leaderboard/get-user-leaderboard/":
                List<JsonObject> ranked = Ranked(Board(f), Friends(f, me));
                int at = ranked.FindIndex(e => (int)e["profile"]["userId"] == (int)them["userId"]);
                if (at < 0) return new JsonArray();
                int from = Math.Max(0, at - Int(f, "pageUp"));
                return Array(ranked.Skip(from).Take(at - from + 1 + Int(f, "pageDown")));
            case "v1/leaderboard/get-user-record/":
                return Ranked(Board(f), null).FirstOrDefault(e => (int)e["profile"]["userId"] == (int)them["userId"]);
            case "v1/leaderboard/post-score/":
                return PostScore(Board(f), me, Int(f, "score"), f);
            case "v1/locker/list/":
                return Array(Locker(me, Int(f, "lockerId"))["items"].AsArray().Select(i => i.DeepClone()));
            case "v1/transaction-token/generate/":
                string token = Guid.NewGuid().ToString("N");
                tokens[token] = new Token { userId = (int)me["userId"], expires = DateTime.UtcNow.AddSeconds(Int(f, "expiry")) };
                return new JsonObject { ["token"] = token };
            case "v1/wallet/balance/":
                return Wallet(me, Int(f, "walletId")).DeepClone();
            case "v1/wallet/debit/":
                Spend(f, me);
                return Move(Wallet(me, Int(f, "walletId")), -Amount(f));
            case "v1/wallet/credit/":
                Spend(f, me);
                return Move(Wallet(me, Int(f, "walletId")), Amount(f));
            case "v1/wallet/transfer/":
                Spend(f, me);
                JsonObject to = User(Int(f, "toUserId"));
                string left = Move(Wallet(me, Int(f, "walletId")), -Amount(f));
                Move(Wallet(to, Int(f, "walletId")), Amount(f));
                return left;
            case "v1/storefront/buy/":
                Spend(f, me);
                JsonObject item = state["stores"].AsArray().SelectMany(s => s["items"].AsArray())
                    .FirstOrDefault(i => (int)i["itemId"] == Int(f, "itemId"))?.AsObject() ?? throw new Refused("Unknown item " + f["itemId"]);
                JsonArray items = Locker(me, Int(f, "fieldId"))["items"].AsArray();
                string balance = Move(Wallet(me, Int(f, "costId")), -(int)item["price"]);
                int slot = Int(f, "fieldInstanceId");
                JsonNode held = items.FirstOrDefault(i => (int)i["slotId"] == slot && (int)i["item"]["itemId"] == (int)item["itemId"]);
                if (held != null) held["quantity"] = (int)held["quantity"] + 1;
                else items.Add(new JsonObject { ["userId"] = (int)me["userId"], ["slotId"] = slot, ["quantity"] = 1, ["item"] = item.DeepClone() });
                return int.Parse(balance);
        }
        throw new KeyNotFoundException(call);
    }

    static JsonObject Profile(JsonObject user)
    {
        JsonObject profile = new JsonObject();
        foreach (string key in new[] { "userId", "gamerScore", "username", "email", "regDate", "platformProfile" })
            profile[key] = user[key].DeepClone();
        return profile;
    }

    JsonObject Achievement(int id)
    {
        return state["achievements"].AsArray().FirstOrDefault(a => (int)a["id"] == id)?.AsObject() ?? throw new Refused("Unknown achievement " + id);
    }

    JsonObject Board(Dictionary<string, string> f)
    {
        int id = Int(f, "leaderboardId");
        return state["leaderboards"].AsArray().FirstOrDefault(l => (int)l["leaderboardId"] == id)?.AsObject() ?? throw new Refused("Unknown leaderboard " + id);
    }

    JsonObject Store(int id)
    {
        return state["stores"].AsArray().FirstOrDefault(s => (int)s["storeId"] == id)?.AsObject() ?? throw new Refused("Unknown store " + id);
    }

    static JsonObject Locker(JsonObject user, int id)
    {
        return user["lockers"].AsArray().FirstOrDefault(l => (int)l["lockerId"] == id)?.AsObject() ?? throw new Refused("Unknown locker " + id);
    }

    static JsonObject Wallet(JsonObject user, int id)
    {
        JsonArray wallets = user["wallets"].AsArray();
        JsonObject wallet = wallets.FirstOrDefault(w => (int)w["walletId"] == id)?.AsObject();
        if (wallet == null) throw new Refused("Unknown wallet " + id + " for user " + user["userId"]);
        return wallet;
    }

    static int Amount(Dictionary<string, string> f)
    {
        int amount = Int(f, "amount");
        return amount > 0 ? amount : throw new Refused("The amount must be above zero");
    }

    /// <summary>Changes a balance, refusing to go below zero; returns the new balance as text.</summary>
    static string Move(JsonObject wallet, int change)
    {
        int balance = (int)wallet["balance"] + change;
        if (balance < 0) throw new Refused("Insufficient funds in wallet " + wallet["walletId"]);
        wallet["balance"] = balance;
        return balance.ToString();
    }

    /// <summary>A transaction needs a token of this user's that has not expired; each token serves once.</summary>
    void Spend(Dictionary<string, string> f, JsonObject me)
    {
        if (!tokens.TryGetValue(Get(f, "_token"), out Token token) || token.userId != (int)me["userId"] || token.expires < DateTime.UtcNow)
            throw new Refused("Invalid or expired transaction token");
        tokens.Remove(f["_token"]);
    }

    /// <summary>With friends=true, only the session user and their friends.</summary>
    HashSet<int> Friends(Dictionary<string, string> f, JsonObject me)
    {
        if (!f.TryGetValue("friends", out string friends) || !friends.Equals("true", StringComparison.OrdinalIgnoreCase)) return null;
        HashSet<int> ids = new HashSet<int>(me["friends"].AsArray().Select(i => (int)i));
        ids.Add((int)me["userId"]);
        return ids;
    }

    /// <summary>The board's entries best first, by its direction, ranked from 1, each with the user's profile.</summary>
    List<JsonObject> Ranked(JsonObject board, HashSet<int> only)
    {
        bool ascending = board["orderDirection"].ToString() == "ASC";
        var entries = board["entries"].AsArray().Select(e => e.AsObject())
            .Where(e => only == null || only.Contains((int)e["userId"]));
        entries = ascending ? entries.OrderBy(e => (int)e["score"]) : entries.OrderByDescending(e => (int)e["score"]);
        int rank = 0;
        return entries.Select(e => new JsonObject
        {
            ["profile"] = Profile(User((int)e["userId"])), ["score"] = (int)e["score"],
            ["val1"] = e["val1"].DeepClone(), ["val2"] = e["val2"].DeepClone(), ["val3"] = e["val3"].DeepClone(),
            ["rank"] = ++rank, ["date"] = e["date"].DeepClone()
        }).ToList();
    }

    /// <summary>Keeps the user's best: 1 when the score beats their record by the board's direction, else 0.</summary>
    static int PostScore(JsonObject board, JsonObject me, int score, Dictionary<string, string> f)
    {
        bool ascending = board["orderDirection"].ToString() == "ASC";
        JsonArray entries = board["entries"].AsArray();
        JsonObject record = entries.FirstOrDefault(e => (int)e["userId"] == (int)me["userId"])?.AsObject();
        if (record != null && (ascending ? score >= (int)record["score"] : score <= (int)record["score"])) return 0;
        if (record != null) entries.Remove(record);
        entries.Add(new JsonObject
        {
            ["userId"] = (int)me["userId"], ["score"] = score,
            ["val1"] = f.TryGetValue("val1", out string v1) ? v1 : "", ["val2"] = f.TryGetValue("val2", out string v2) ? v2 : "",
            ["val3"] = f.TryGetValue("val3", out string v3) ? v3 : "", ["date"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss")
        });
        return 1;
    }
}
