// Stand-in for the file-sharing server that the client library (ALDEFEN.SecureDataSpace.Client)
// talks to. Everything lives in memory, and every answer is computed from what was stored.
//
// Command line:
//   --urls http://127.0.0.1:5080   address to listen on (port 0 picks a free port)
//   --user name:password           creates an account (repeatable); every account gets an upload key
//                                  and an "Inbox" room; a third field, any of eula,password,username
//                                  (e.g. --user carol:start:eula,password,username), makes it an account
//                                  that must accept the EULA, set a new password, choose a new user name
//   --branding DIR                 folder holding the branding bundle: the file named "bundle" or the
//                                  first zip by name if there is one, otherwise the folder's files
//                                  zipped; the newest write time in Unix milliseconds is the
//                                  timestamp, the folder name the customer (sample: stubs/Server/branding/sample)
//
// API routes live under /api/v3/. The login token travels in the X-Auth-Token request header.
// Branding routes answer at /api/branding/{customer}/{productId}/... and under /api/v3/ as well.
// Copy and move share one request, POST nodes/rooms/{id}/children, where {id} is the target room or
// folder: {"action":"copy"|"move","items":[{"id":1}],"resolutionStrategy":"autorename"|"overwrite"|
// "fail","keepShareLinks":false}. No action means copy; the answer is the Node of the first item.
// A password reset sends no mail: the reset token is printed to the console.
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

ServerApp.Build(args).Run();

public class ServerApp
{
    class Account
    {
        public int Id, Inbox, MaxFiles, MaxSizeMB;
        public string Login, Password, FirstName, LastName, Title, Salutation, Email, UploadKey;
        public bool NeedsEula, NeedsPassword, NeedsUserName, Locked;
        public JsonNode KeyPair, AuthMethods;
    }

    class Item
    {
        public int Id, Owner;
        public int? Parent;
        public string Type, Name, Notes;
        public byte[] Data = [];
        public bool Encrypted;
        public JsonNode RescueKey, Expiration, Classification;
        public List<int> Members = [];
        public Dictionary<string, JsonNode> Keys = [];
    }

    record Share(int Id, bool Up, int Creator, int Node, JsonObject Json, string Password = null);
    record Upload(Item File, MemoryStream Data);

    static async Task<JsonObject> Body(HttpRequest r)
    {
        var s = await new StreamReader(r.Body).ReadToEndAsync();
        return string.IsNullOrWhiteSpace(s) ? [] : JsonNode.Parse(s).AsObject();
    }

    static int? Q(HttpRequest r, string k) => int.TryParse(r.Query[k].ToString(), out var v) ? v : null;

    static IResult Err(int code, string message, int errorCode = 0) =>
        Results.Json(new { code, message, debugInfo = message, errorCode }, statusCode: code);

    static string Rnd() => Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16));

    static bool Bad(string name) => string.IsNullOrWhiteSpace(name) || name.IndexOfAny(['/', '\\']) >= 0;

    static JsonNode Exp(JsonNode e) => (bool?)e?["enableExpiration"] == true ? e["expireAt"]?.DeepClone() : null;

    static object Page(HttpRequest r, IEnumerable<object> all)
    {
        var l = all.ToList();
        int o = Q(r, "offset") ?? 0, n = Q(r, "limit") ?? l.Count;
        return new { range = new { offset = o, limit = n, total = l.Count }, items = l.Skip(o).Take(n) };
    }

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();
        var brandingDir = builder.Configuration["branding"];

        var accounts = new List<Account>();
        var tokens = new Dictionary<string, Account>();
        var resets = new Dictionary<string, Account>();
        var items = new Dictionary<int, Item>();
        var uploads = new Dictionary<string, Upload>();
        var downloads = new Dictionary<string, (bool Zip, int[] Ids)>();
        var shares = new Dictionary<int, Share>();
        var settings = new Dictionary<string, string>();
        var authSettings = new Dictionary<string, string>();
        var authTypes = new Dictionary<string, string> { ["sql"] = "Basic" };
        var events = new List<object>();
        var next = 0;
        var gate = new SemaphoreSlim(1);
        var cmp = StringComparison.OrdinalIgnoreCase;

        void Log(string m) => events.Add(new { id = events.Count + 1, time = DateTime.UtcNow, message = m });
        Item Up(Item n) => items.GetValueOrDefault(n.Parent ?? 0);
        Item Room(Item n) { while (n is { Type: not "room" }) n = Up(n); return n; }
        bool Under(Item n, int id) { for (; n != null; n = Up(n)) if (n.Id == id) return true; return false; }
        bool Sees(Item n, Account a) { for (; n != null; n = Up(n)) if (n.Members.Contains(a.Id)) return true; return false; }
        List<Item> Kids(int? id) => items.Values.Where(n => n.Parent == id).OrderBy(n => n.Id).ToList();
        IEnumerable<Item> Below(int? id, int levels) =>
            levels == 0 ? [] : Kids(id).SelectMany(k => Below(k.Id, levels - 1).Prepend(k));
        Item Add(Item n) { n.Id = ++next; items[n.Id] = n; return n; }
        Item New(string type, string name, int? parent, int owner) =>
            Add(new Item { Type = type, Name = name, Parent = parent, Owner = owner, Members = type == "room" ? [owner] : [] });
        int InboxCount(Account a) => Below(a.Inbox, -1).Count(n => n.Type == "file");
        string Rel(Item x, Item top) => x == top ? x.Name : Rel(Up(x), top) + "/" + x.Name;

        Account AddAccount(string login, string password)
        {
            var a = new Account
            {
                Id = ++next, Login = login, Password = password, Email = login, FirstName = login, UploadKey = Rnd(),
                AuthMethods = new JsonArray(new JsonObject { ["authId"] = "sql", ["isEnabled"] = true }),
            };
            accounts.Add(a);
            a.Inbox = New("room", "Inbox", null, a.Id).Id;
            return a;
        }

        object N(Item n)
        {
            var f = n.Type == "file";
            return new
            {
                id = n.Id, type = n.Type, name = n.Name, parentId = n.Parent,
                fileType = f ? Path.GetExtension(n.Name).TrimStart('.') : null,
                size = f ? n.Data.LongLength : Below(n.Id, -1).Sum(x => x.Data.LongLength),
                notes = n.Notes,
                hash = f ? Convert.ToHexStringLower(MD5.HashData(n.Data)) : null,
                cntChildren = Kids(n.Id).Count,
                isEncrypted = Room(n)?.Encrypted ?? false,
                expireAt = Exp(n.Expiration),
                classification = n.Classification?.DeepClone(),
                children = (object)null,
            };
        }

        object Acc(Account a) => new
        {
            id = a.Id, login = a.Login, title = a.Title, salutation = a.Salutation, firstName = a.FirstName,
            lastName = a.LastName, email = a.Email, authMethods = a.AuthMethods, needsToAcceptEULA = a.NeedsEula,
            needsToChangePassword = a.NeedsPassword, needsToChangeUserName = a.NeedsUserName,
        };

        // Sibling with the same name; at the root only rooms the account can see count.
        Item Clash(int? p, string name, Account me, int skip = 0) =>
            Kids(p).FirstOrDefault(k => k.Id != skip && k.Name.Equals(name, cmp) && (p != null || Sees(k, me)));

        // The name to use under the given strategy, or null when "fail" meets a clash.
        string Place(int? p, string name, string strategy, Account me, bool file, int skip = 0)
        {
            var c = Clash(p, name, me, skip);
            if (c == null) return name;
            if (strategy == "fail") return null;
            if (strategy == "overwrite") { Delete(c.Id); return name; }
            var (b, e) = file ? (Path.GetFileNameWithoutExtension(name), Path.GetExtension(name)) : (name, "");
            for (var i = 1; Clash(p, name, me, skip) != null; i++) name = $"{b} ({i}){e}";
            return name;
        }

        void Delete(int id)
        {
            foreach (var k in Kids(id)) Delete(k.Id);
            items.Remove(id);
            foreach (var s in shares.Values.Where(s => s.Node == id).ToList()) shares.Remove(s.Id);
        }

        Item Copy(Item s, int? parent, string name)
        {
            var kids = Kids(s.Id);
            var n = Add(new Item
            {
                Type = s.Type, Name = name, Parent = parent, Owner = s.Owner, Notes = s.Notes, Data = s.Data,
                Encrypted = s.Encrypted, RescueKey = s.RescueKey, Expiration = s.Expiration,
                Classification = s.Classification, Members = [.. s.Members], Keys = new(s.Keys),
            });
            foreach (var k in kids) Copy(k, n.Id, k.Name);
            return n;
        }

        for (var i = 0; i < args.Length - 1; i++)
            if (args[i] == "--user")
            {
                var p = args[i + 1].Split(':', 3);
                var a = AddAccount(p[0], p.Length > 1 ? p[1] : "");
                var needs = p.Length > 2 ? p[2].Split(',') : [];
                (a.NeedsEula, a.NeedsPassword, a.NeedsUserName) = (needs.Contains("eula"), needs.Contains("password"), needs.Contains("username"));
            }

        // One request at a time; a body that doesn't parse becomes a 400.
        app.Use(async (c, nxt) =>
        {
            await gate.WaitAsync();
            try { await nxt(c); }
            catch (Exception e) when (!c.Response.HasStarted) { await Err(400, e.Message).ExecuteAsync(c); }
            finally { gate.Release(); }
        });
        app.MapFallback(() => Err(404, "No such endpoint"));

        var api = app.MapGroup("/api/v3");
        var auth = app.MapGroup("/api/v3").AddEndpointFilter(async (ctx, nxt) =>
        {
            if (!tokens.TryGetValue(ctx.HttpContext.Request.Headers["X-Auth-Token"].ToString(), out var a))
                return Err(401, "Not authenticated");
            ctx.HttpContext.Items["me"] = a;
            return await nxt(ctx);
        });
        Account Me(HttpContext c) => (Account)c.Items["me"];
        Item Get(HttpContext c, int id, params string[] types) =>
            items.GetValueOrDefault(id) is { } n && Sees(n, Me(c)) && (types.Length == 0 || types.Contains(n.Type)) ? n : null;

        // Authentication
        api.MapPost("auth/login", async (HttpRequest r) =>
        {
            var b = await Body(r);
            if (!authTypes.ContainsKey((string)b["authType"] ?? "sql")) return Err(400, "Unknown authentication method");
            var a = accounts.FirstOrDefault(x => x.Login.Equals((string)b["login"], cmp) && x.Password == (string)b["password"]);
            if (a == null) return Err(401, "Wrong user name or password");
            var t = Rnd();
            tokens[t] = a;
            Log($"{a.Login} logged in");
            return Results.Json(new { token = t });
        });
        api.MapPost("auth/reset_password", async (HttpRequest r) =>
        {
            var login = (string)(await Body(r))["login"];
            var a = accounts.FirstOrDefault(x => x.Login.Equals(login, cmp));
            if (a == null) return Err(404, "Unknown user");
            var t = Rnd();
            resets[t] = a;
            Log($"password reset requested for {a.Login}");
            Console.WriteLine($"Password reset token for {a.Login}: {t}");
            return Results.NoContent();
        });
        api.MapGet("auth/reset_password/{t}", (string t) => resets.TryGetValue(t, out var a)
            ? Results.Json(new { title = a.Title, salutation = a.Salutation, firstName = a.FirstName, lastName = a.LastName })
            : Err(404, "Unknown reset token"));
        api.MapPut("auth/reset_password/{t}", async (HttpRequest r, string t) =>
        {
            var pw = (string)(await Body(r))["password"];
            if (string.IsNullOrEmpty(pw)) return Err(400, "The password is empty");
            if (!resets.Remove(t, out var a)) return Err(404, "Unknown reset token");
            a.Password = pw;
            a.NeedsPassword = false;
            return Results.NoContent();
        });
        api.MapGet("auth/ping", () => Results.Text("OK"));
        api.MapGet("auth/resources", () => Results.Json(new { authTypes }));

        // User account
        auth.MapGet("user/account", (HttpContext c) => Results.Json(Acc(Me(c))));
        auth.MapPut("user/account", async (HttpContext c) =>
        {
            var b = await Body(c.Request);
            var a = Me(c);
            a.AuthMethods = b["authMethods"]?.DeepClone() ?? a.AuthMethods;
            a.Email = (string)b["email"] ?? a.Email;
            // The app sends the new user name as the e-mail: while one is due, another name becomes the login.
            if (a.NeedsUserName && !a.Email.Equals(a.Login, cmp)) (a.Login, a.NeedsUserName) = (a.Email, false);
            a.Title = (string)b["title"] ?? a.Title;
            a.Salutation = (string)b["salutation"] ?? a.Salutation;
            a.FirstName = (string)b["firstName"] ?? a.FirstName;
            a.LastName = (string)b["lastName"] ?? a.LastName;
            if ((bool?)b["acceptEULA"] == true) a.NeedsEula = false;
            return Results.Json(Acc(a));
        });
        // The account stands in as its own customer: the id and name returned are the account's
        // own id and login. On the server, a customer is a separate tenant that holds many user
        // accounts.
        auth.MapGet("user/account/customer", (HttpContext c) => Results.Json(new { id = Me(c).Id, name = Me(c).Login }));
        foreach (var p in new[] { "user/account/keypair", "user/account/customer/keypair" })
            auth.MapGet(p, (HttpContext c) => Me(c).KeyPair is { } k ? Results.Json(k) : Err(404, "No key pair stored"));
        auth.MapPut("user/account/keypair", async (HttpContext c) => { Me(c).KeyPair = await Body(c.Request); return Results.NoContent(); });
        auth.MapPut("user/account/password", async (HttpContext c) =>
        {
            var b = await Body(c.Request);
            var a = Me(c);
            if ((string)b["oldPassword"] != a.Password) return Err(400, "The old password is wrong");
            if (string.IsNullOrEmpty((string)b["newPassword"])) return Err(400, "The new password is empty");
            a.Password = (string)b["newPassword"];
            a.NeedsPassword = false;
            Log($"{a.Login} changed the password");
            return Results.NoContent();
        });
        auth.MapPost("user/logout", (HttpContext c) =>
        {
            tokens.Remove(c.Request.Headers["X-Auth-Token"].ToString());
            Log($"{Me(c).Login} logged out");
            return Results.NoContent();
        });

        // Configuration
        foreach (var (path, dict) in new[] { ("config/settings", settings), ("config/authSettings", authSettings) })
        {
            auth.MapGet(path, () => Results.Json(new { items = dict.Select(kv => new { key = kv.Key, value = kv.Value }) }));
            auth.MapPut(path, async (HttpContext c) =>
            {
                foreach (var i in (await Body(c.Request))["items"].AsArray()) dict[(string)i["key"]] = (string)i["value"];
                return Results.NoContent();
            });
        }

        // Nodes: depth_level 0 = direct children, n = n+1 levels, -1 = everything below;
        // filter "name:cn:TEXT", "name:eq:TEXT" (also type:...), several joined by "|".
        bool Match(Item n, string filter) => string.IsNullOrEmpty(filter) || filter.Split('|').All(f =>
        {
            var x = f.Split(':', 3);
            var v = x[0] == "type" ? n.Type : n.Name;
            return x.Length < 3 || (x[1] == "eq" ? v.Equals(x[2], cmp) : v.Contains(x[2], cmp));
        });
        IResult List(HttpContext c, int? parent, string search)
        {
            var r = c.Request;
            var d = Q(r, "depth_level") ?? 0;
            if (parent is int p && Get(c, p) == null) return Err(404, "Parent node not found");
            var found = Below(parent, d < 0 ? -1 : d + 1).Where(n => Sees(n, Me(c)) && Match(n, r.Query["filter"])
                && (search is null or "*" || n.Name.Contains(search.Trim('*'), cmp)));
            return Results.Json(Page(r, found.Select(N)));
        }
        int? ParentQ(HttpRequest r) => Q(r, "parent_id") is int p && p != 0 ? p : null;
        auth.MapGet("nodes", (HttpContext c) => List(c, ParentQ(c.Request), null));
        auth.MapGet("nodes/search", (HttpContext c) => List(c, ParentQ(c.Request), c.Request.Query["search_string"].ToString()));
        auth.MapGet("nodes/rooms/{id:int}/children", (HttpContext c, int id) => List(c, id, null));
        auth.MapGet("nodes/{id:int}", (HttpContext c, int id) => Get(c, id) is { } n ? Results.Json(N(n)) : Err(404, "Node not found"));
        IResult Remove(HttpContext c, int id, params string[] types)
        {
            if (Get(c, id, types) is not { } n) return Err(404, "Node not found");
            Delete(id);
            Log($"{Me(c).Login} deleted {n.Type} {n.Name}");
            return Results.NoContent();
        }
        auth.MapDelete("nodes/{id:int}", (HttpContext c, int id) => Remove(c, id));
        auth.MapDelete("nodes/rooms/{id:int}", (HttpContext c, int id) => Remove(c, id, "room"));
        auth.MapGet("nodes/missingFileKeys", (HttpContext c) =>
        {
            var r = c.Request;
            var me = Me(c);
            int? room = Q(r, "room_id"), file = Q(r, "file_id"), user = Q(r, "user_id");
            var pairs = (from f in items.Values
                         where f.Type == "file" && Sees(f, me) && f.Keys.ContainsKey("u" + me.Id)
                               && (file == null || f.Id == file) && (room == null || Under(f, room.Value))
                         from u in accounts
                         where u.KeyPair != null && !f.Keys.ContainsKey("u" + u.Id) && Sees(f, u) && (user == null || u.Id == user)
                         select (f, u)).ToList();
            int o = Q(r, "offset") ?? 0, l = Q(r, "limit") ?? pairs.Count;
            var page = pairs.Skip(o).Take(l).ToList();
            return Results.Json(new
            {
                range = new { offset = o, limit = l, total = pairs.Count },
                items = page.Select(p => new { userid = p.u.Id, fileid = p.f.Id }),
                users = page.Select(p => p.u).Distinct().Select(u => new { id = u.Id, publicKeyContainer = u.KeyPair["publicKeyContainer"] }),
                files = page.Select(p => p.f).Distinct().Select(f => new { id = f.Id, filekey = f.Keys["u" + me.Id] }),
            });
        });
        auth.MapPost("nodes/zip", async (HttpContext c) =>
        {
            var ids = (await Body(c.Request))["items"].AsArray().Select(i => (int)i["id"]).ToArray();
            if (ids.Length == 0 || ids.Any(i => Get(c, i) == null)) return Err(404, "Node not found");
            var t = Rnd();
            downloads[t] = (true, ids);
            return Results.Json(new { token = t });
        });
        api.MapGet("downloads/{t}", (string t) =>
        {
            if (!downloads.TryGetValue(t, out var d)) return Err(404, "Unknown download token");
            var ns = d.Ids.Select(i => items.GetValueOrDefault(i)).Where(n => n != null).ToList();
            if (!d.Zip)
                return ns is [var f] ? Results.Bytes(f.Data, "application/octet-stream", f.Name, enableRangeProcessing: true) : Err(404, "File not found");
            var ms = new MemoryStream();
            using (var z = new ZipArchive(ms, ZipArchiveMode.Create, true))
                foreach (var top in ns)
                    foreach (var x in Below(top.Id, -1).Prepend(top).Where(x => x.Type == "file"))
                    {
                        using var s = z.CreateEntry(Rel(x, top)).Open();
                        s.Write(x.Data);
                    }
            return Results.Bytes(ms.ToArray(), "application/zip", "download.zip");
        });

        // Create and update rooms, folders and files
        IResult Create(HttpContext c, JsonObject b, string type)
        {
            var me = Me(c);
            var name = (string)b["name"];
            int? pid = (int?)b["parentId"] is int x && x != 0 ? x : null;
            if (pid == null ? type == "folder" : Get(c, pid.Value, type == "room" ? ["room"] : ["room", "folder"]) == null)
                return Err(404, "Parent node not found");
            if (Bad(name)) return Err(400, "Invalid name");
            if (Clash(pid, name, me) != null) return Err(409, "A node with this name already exists");
            var n = New(type, name, pid, me.Id);
            foreach (var i in b["adminIds"]?.AsArray() ?? [])
                if (accounts.Any(a => a.Id == (int)i)) n.Members.Add((int)i);
            Log($"{me.Login} created {type} {name}");
            return Results.Json(N(n));
        }
        // (A block body with "return": an async expression lambda over HttpContext would bind as a
        // RequestDelegate and drop the result.)
        foreach (var type in new[] { "room", "folder" })
            auth.MapPost($"nodes/{type}s", async (HttpContext c) => { return Create(c, await Body(c.Request), type); });
        foreach (var (path, type) in new[] { ("nodes/files/{id:int}", "file"), ("nodes/folders/{id:int}", "folder"), ("nodes/rooms/{id:int}", "room") })
            auth.MapPut(path, async (HttpContext c, int id) =>
            {
                if (Get(c, id, type) is not { } n) return Err(404, "Node not found");
                var b = await Body(c.Request);
                var name = (string)b["name"];
                if (name != null && Bad(name)) return Err(400, "Invalid name");
                if (name != null && Clash(n.Parent, name, Me(c), id) != null) return Err(409, "A node with this name already exists");
                n.Name = name ?? n.Name;
                n.Notes = (string)b["notes"] ?? n.Notes;
                n.Expiration = b["expiration"]?.DeepClone() ?? n.Expiration;
                n.Classification = b["classification"]?.DeepClone() ?? n.Classification;
                return Results.Json(N(n));
            });

        // Rooms
        auth.MapPost("nodes/rooms/{id:int}/children", async (HttpContext c, int id) =>
        {
            var b = await Body(c.Request);
            var move = (string)b["action"] == "move";
            if (Get(c, id, "room", "folder") is not { } target) return Err(404, "Target node not found");
            Item first = null;
            foreach (var it in b["items"]?.AsArray() ?? [])
            {
                if (Get(c, (int)it["id"]) is not { } s) return Err(404, "Node not found");
                if (Under(target, s.Id)) return Err(400, "A node can't be placed inside itself");
                // A file's key belongs to its room's encryption: nothing crosses between an encrypted and a plain room.
                if (s.Type != "room" && Room(s)?.Encrypted != Room(target)?.Encrypted)
                    return Err(400, "Nodes can't cross between encrypted and plain rooms", Room(s)?.Encrypted == true ? -40001 : -40002);
                var name = Place(id, s.Name, (string)b["resolutionStrategy"], Me(c), s.Type == "file", move ? s.Id : 0);
                if (name == null) return Err(409, "A node with this name already exists");
                Item r = s;
                if (move) { s.Parent = id; s.Name = name; }
                else r = Copy(s, id, name);
                first ??= r;
                Log($"{Me(c).Login} {(move ? "moved" : "copied")} {s.Name} to {target.Name}");
            }
            return first == null ? Err(400, "No items given") : Results.Json(N(first));
        });
        auth.MapPost("nodes/rooms/{id:int}/encrypt", async (HttpContext c, int id) =>
        {
            if (Get(c, id, "room") is not { } n) return Err(404, "Room not found");
            var b = await Body(c.Request);
            n.Encrypted = (bool?)b["isEncrypted"] ?? false;
            n.RescueKey = b["dataRoomRescueKey"]?.DeepClone() ?? n.RescueKey;
            return Results.Json(N(n));
        });
        auth.MapGet("nodes/rooms/{id:int}/keypair", (HttpContext c, int id) =>
            Get(c, id, "room")?.RescueKey is { } k ? Results.Json(k) : Err(404, "No rescue key stored"));
        // Every flag is fixed at true and is given to every listed user alike. The server instead
        // reports the rights each user was actually granted in that room.
        var all = new
        {
            read = true, create = true, change = true, manage = true, encrypt = true, share = true, manageDownloadShare = true,
            manageUploadShare = true, readRecycleBin = true, restoreRecycleBin = true, deleteRecycleBin = true,
        };
        auth.MapGet("nodes/rooms/{id:int}/users", (HttpContext c, int id) => Get(c, id, "room") is { } n
            ? Results.Json(Page(c.Request, accounts.Where(a => Sees(n, a)).Select(a => (object)new
            {
                id = a.Id, is_granted = true, login = a.Login, email = a.Email,
                displayName = $"{a.FirstName} {a.LastName}".Trim(), permissions = all,
                publicKeyContainer = a.KeyPair?["publicKeyContainer"],
            })))
            : Err(404, "Room not found"));

        // File keys and downloads
        foreach (var k in new[] { "data_room_file_key", "data_space_file_key", "user_file_key" })
            auth.MapGet($"nodes/files/{{id:int}}/{k}", (HttpContext c, int id) =>
                Get(c, id, "file")?.Keys.GetValueOrDefault(k == "user_file_key" ? "u" + Me(c).Id : k) is { } key
                    ? Results.Json(key) : Err(404, "File key not found"));
        auth.MapPost("nodes/files/keys", async (HttpContext c) =>
        {
            foreach (var i in (await Body(c.Request))["items"].AsArray())
            {
                if (Get(c, (int)i["file_id"], "file") is not { } f) return Err(404, "File not found");
                f.Keys["u" + (int)i["user_id"]] = i["file_key"].DeepClone();
            }
            return Results.NoContent();
        });
        auth.MapMethods("nodes/files/{id:int}/downloads", ["GET", "HEAD"], (HttpContext c, int id) =>
            Get(c, id, "file") is { } n ? Results.Bytes(n.Data, "application/octet-stream", n.Name, enableRangeProcessing: true) : Err(404, "File not found"));
        auth.MapPost("nodes/files/{id:int}/downloads", (HttpContext c, int id) =>
        {
            if (Get(c, id, "file") == null) return Err(404, "File not found");
            var t = Rnd();
            downloads[t] = (false, [id]);
            return Results.Json(new { token = t });
        });

        // Uploads: a channel collects chunks (Content-Range "bytes a-b/total" puts one of b-a+1 bytes
        // at offset a, no header appends); completing it makes the file.
        IResult Open(Item file)
        {
            var k = Rnd();
            uploads[k] = new Upload(file, new MemoryStream());
            return Results.Json(new { uploadId = k, token = k });
        }
        auth.MapPost("nodes/files/uploads", async (HttpContext c) =>
        {
            var b = await Body(c.Request);
            if (Get(c, (int?)b["parentId"] ?? 0, "room", "folder") is not { } p) return Err(404, "Parent node not found");
            if (Bad((string)b["name"])) return Err(400, "Invalid file name");
            return Open(new Item
            {
                Type = "file", Name = (string)b["name"], Parent = p.Id, Owner = Me(c).Id, Notes = (string)b["notes"],
                Expiration = b["expiration"]?.DeepClone(), Classification = b["classification"]?.DeepClone(),
            });
        });
        api.MapPost("cb2ginbox/files/uploads", async (HttpRequest r) =>
        {
            var b = await Body(r);
            var a = accounts.FirstOrDefault(x => x.UploadKey == (string)b["uploadKey"]);
            if (a == null) return Err(412, "Unknown upload key", -20005);
            if (Bad((string)b["name"])) return Err(400, "Invalid file name");
            if (a.MaxFiles > 0 && InboxCount(a) >= a.MaxFiles) return Err(412, "The inbox is full", -20007);
            if (a.MaxSizeMB > 0 && ((long?)b["size"] ?? 0) > a.MaxSizeMB * 1048576L) return Err(400, "The file is too large", -20010);
            return Open(new Item { Type = "file", Name = (string)b["name"], Parent = a.Inbox, Owner = a.Id, Notes = (string)b["notes"] });
        });
        async Task<IResult> Chunk(HttpRequest r, string k)
        {
            if (!uploads.TryGetValue(k, out var u)) return Err(404, "Upload not found");
            var cr = r.Headers.ContentRange.ToString();
            var range = cr.StartsWith("bytes ") ? cr[6..].Split('/')[0].Split('-').Select(long.Parse).ToArray() : null;
            var body = new MemoryStream();
            await r.Body.CopyToAsync(body);
            if (range != null && body.Length != range[1] - range[0] + 1) return Err(400, "Content-Range does not match the body");
            u.Data.Position = range?[0] ?? u.Data.Length;
            body.WriteTo(u.Data);
            return Results.Ok();
        }
        async Task<IResult> Finish(HttpRequest r, string k)
        {
            if (!uploads.TryGetValue(k, out var u)) return Err(404, "Upload not found");
            var b = await Body(r);
            var f = u.File;
            if (!items.ContainsKey(f.Parent.Value)) return Err(404, "Parent node not found");
            var name = Place(f.Parent, (string)b["fileName"] ?? f.Name, (string)b["resolutionStrategy"] ?? "autorename",
                accounts.First(a => a.Id == f.Owner), true);
            if (name == null) return Err(409, "A node with this name already exists");
            uploads.Remove(k);
            f.Name = name;
            f.Data = u.Data.ToArray();
            if (b["filekey"] is { } key) f.Keys["u" + f.Owner] = key.DeepClone();
            Add(f);
            Log($"file {name} uploaded");
            return Results.Json(N(f));
        }
        foreach (var (g, path) in new[] { (auth, "nodes/files/uploads/{k}"), (api, "uploads/{k}") })
        {
            g.MapPost(path, (HttpRequest r, string k) => Chunk(r, k));
            g.MapPut(path, (HttpRequest r, string k) => Finish(r, k));
            g.MapDelete(path, (string k) => uploads.Remove(k) ? Results.NoContent() : Err(404, "Upload not found"));
        }

        // Shares
        foreach (var up in new[] { false, true })
        {
            var path = up ? "shares/uploads" : "shares/downloads";
            Share Find(HttpContext c, int id) => shares.GetValueOrDefault(id) is { } s && s.Up == up && Get(c, s.Node) != null ? s : null;
            auth.MapGet(path, (HttpContext c) => Results.Json(Page(c.Request,
                shares.Values.Where(s => s.Up == up && s.Creator == (Q(c.Request, "user_id") ?? Me(c).Id)).Select(s => s.Json))));
            auth.MapGet(path + "/{id:int}", (HttpContext c, int id) => Find(c, id) is { } s ? Results.Json(s.Json) : Err(404, "Share not found"));
            auth.MapDelete(path + "/{id:int}", (HttpContext c, int id) => Find(c, id) != null && shares.Remove(id) ? Results.NoContent() : Err(404, "Share not found"));
            auth.MapPost(path, async (HttpContext c) =>
            {
                var b = await Body(c.Request);
                var me = Me(c);
                if (Get(c, (int?)b[up ? "targetId" : "fileId"] ?? 0) is not { } n) return Err(404, "Node not found");
                if (up && n.Type == "file") return Err(400, "An upload share needs a room or folder");
                var id = ++next;
                var j = up
                    ? new JsonObject
                    {
                        ["id"] = id, ["targetId"] = n.Id, ["name"] = (string)b["name"] ?? n.Name, ["accessKey"] = Rnd(),
                        ["maxSlots"] = b["maxSlots"]?.DeepClone(), ["maxSize"] = b["maxSize"]?.DeepClone(),
                        ["expireAt"] = Exp(b["expiration"]), ["notifyCreator"] = (bool?)b["notifyCreator"] ?? false,
                        ["recipients"] = (string)b["mailRecipients"], ["notes"] = (string)b["notes"], ["createdAt"] = DateTime.UtcNow,
                        ["createdBy"] = new JsonObject { ["id"] = me.Id, ["displayName"] = me.Login },
                    }
                    : new JsonObject
                    {
                        ["id"] = id, ["nodeId"] = n.Id, ["name"] = n.Name, ["accessKey"] = Rnd(), ["notes"] = (string)b["notes"],
                        ["expireAt"] = Exp(b["expiration"]),
                    };
                shares[id] = new Share(id, up, me.Id, n.Id, j, (string)b["password"]);
                return Results.Json(j);
            });
        }
        // A download share's link, {host}/#/public/shares-downloads/{accessKey}, opens the page at /: it
        // posts the key from the fragment (and the password, asked for when the share has one) and
        // goes to the download that the answer's token names, as a browser would.
        app.MapGet("/", () => Results.Content("""
            <!DOCTYPE html><title>Download share</title><p id="m"></p><script>
            async function get(password) {
              const key = location.hash.split("/public/shares-downloads/")[1];
              const r = await fetch("api/v3/public/shares/downloads/" + key, { method: "POST", body: JSON.stringify({ password }) });
              const b = await r.json();
              if (r.status == 401 && (password = prompt(b.message + ". Password:")) != null) return get(password);
              if (r.ok) location.href = "api/v3/downloads/" + b.token; else m.textContent = b.message;
            }
            get();
            </script>
            """, "text/html"));
        api.MapPost("public/shares/downloads/{key}", async (HttpRequest r, string key) =>
        {
            if (shares.Values.FirstOrDefault(s => !s.Up && (string)s.Json["accessKey"] == key) is not { } s) return Err(404, "Share not found");
            if (s.Password != null && (string)(await Body(r))["password"] != s.Password) return Err(401, "Wrong or missing password");
            var t = Rnd();
            downloads[t] = (items[s.Node].Type != "file", [s.Node]);
            return Results.Json(new { token = t });
        });

        // Inbox settings and online-customer registration
        auth.MapGet("cb2gonlinecustomer/settings", (HttpContext c) =>
        {
            var a = Me(c);
            return Results.Json(new
            {
                inboxCurrentNumberOfFiles = InboxCount(a), inboxMaxNumberOfFiles = a.MaxFiles, inboxMaxFileSizeMB = a.MaxSizeMB,
                locked = a.Locked, inboxIdentity = new { uploadKey = a.UploadKey, marketingCampaignId = 0, inboxRoomId = a.Inbox },
            });
        });
        auth.MapPut("cb2gonlinecustomer/settings", async (HttpContext c) =>
        {
            var b = await Body(c.Request);
            var a = Me(c);
            a.MaxFiles = (int?)b["inboxMaxNumberOfFiles"] ?? a.MaxFiles;
            a.MaxSizeMB = (int?)b["inboxMaxFileSizeMB"] ?? a.MaxSizeMB;
            a.Locked = (bool?)b["locked"] ?? a.Locked;
            return Results.NoContent();
        });
        api.MapPost("cb2goregisteronlinecustomer", async (HttpRequest r) =>
        {
            var b = await Body(r);
            string mail = (string)b["emailAddress"], pw = (string)b["password"];
            if (!accounts.Any(a => a.UploadKey == (string)b["uploadKey"])) return Err(412, "Unknown upload key", -20005);
            if (string.IsNullOrWhiteSpace(mail) || string.IsNullOrEmpty(pw)) return Err(400, "Credentials missing", -80000);
            if (accounts.Any(a => a.Login.Equals(mail, cmp))) return Err(409, "An account with this login already exists");
            var n = AddAccount(mail, pw);
            n.Title = (string)b["title"];
            n.Salutation = (string)b["salutation"];
            n.FirstName = (string)b["firstName"];
            n.LastName = (string)b["lastName"];
            Log($"{mail} registered");
            return Results.Json(Acc(n));
        });

        // System events, public information and branding
        auth.MapGet("syslog/events", (HttpContext c) => Results.Json(Page(c.Request, events)));
        var customer = brandingDir == null ? null : Path.GetFileName(Path.GetFullPath(brandingDir).TrimEnd(Path.DirectorySeparatorChar));
        api.MapGet("public/branding/info", (HttpRequest r) =>
        {
            Console.WriteLine($"Branding info asked: customer {customer ?? "none"}");
            return Results.Json(new { customer, url = $"{r.Scheme}://{r.Host}/" });
        });
        api.MapGet("public/software/version", () =>
        {
            var asm = typeof(ServerApp).Assembly;
            return Results.Json(new { restApiVersion = asm.GetName().Version.ToString(), buildDate = File.GetLastWriteTimeUtc(asm.Location).ToString("o") });
        });
        string[] Files() => brandingDir == null ? [] : Directory.GetFiles(brandingDir).Order().ToArray();
        byte[] Bundle()
        {
            var f = Files();
            if ((f.FirstOrDefault(p => Path.GetFileName(p) == "bundle") ?? f.FirstOrDefault(p => p.EndsWith(".zip"))) is { } file)
                return File.ReadAllBytes(file);
            if (f.Length == 0) return null;
            var zip = new MemoryStream();
            using (var z = new ZipArchive(zip, ZipArchiveMode.Create, true))
                foreach (var p in f) z.CreateEntryFromFile(p, Path.GetFileName(p));
            return zip.ToArray();
        }
        foreach (var pre in new[] { "", "/api/v3" })
        {
            // The customer and productId route values are ignored, so every pair gets the same
            // timestamp from the one branding folder. The branding service keeps a bundle for each
            // customer and product.
            app.MapGet(pre + "/api/branding/{customer}/{productId}/timestamp", () => Files().Length > 0
                ? Results.Json(new DateTimeOffset(Files().Max(File.GetLastWriteTimeUtc)).ToUnixTimeMilliseconds()) : Err(404, "No branding bundle"));
            // Only productId is read, and only to print it; every customer and product gets the
            // same bundle built from the branding folder.
            app.MapGet(pre + "/api/branding/{customer}/{productId}/bundle", (string productId) =>
            {
                Console.WriteLine($"Branding bundle asked: customer {customer}, product {productId}");
                return Bundle() is { } b ? Results.File(b, "application/zip", "bundle.zip") : Err(404, "No branding bundle");
            });
        }
        return app;
    }
}
