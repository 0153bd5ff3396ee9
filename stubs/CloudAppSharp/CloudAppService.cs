// Stand-in for the online sharing service that CloudAppSharp talks to, run in this process on
// 127.0.0.1 (port: CLOUDAPP_PORT, default 39180). Accounts, items and uploaded files are kept in
// the folder CLOUDAPP_DATA (default: the user's local app data, CloudAppStandIn). Accounts are the
// lines of accounts.txt there: e-mail, password, upload size limit in bytes, uploads a day.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudAppSharp
{
    public static class CloudAppService
    {
        private static readonly object _lock = new object();
        private static HttpListener _listener;
        private static readonly ConcurrentDictionary<string, string> _sessions = new ConcurrentDictionary<string, string>();
        private static readonly Random _random = new Random();

        public static int Port => int.TryParse(Environment.GetEnvironmentVariable("CLOUDAPP_PORT"), out var port) ? port : 39180;
        public static string BaseUrl => $"http://127.0.0.1:{Port}/";
        public static string DataFolder => Environment.GetEnvironmentVariable("CLOUDAPP_DATA") is string folder && folder != ""
            ? folder : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CloudAppStandIn");

        private class Account
        {
            public string Email, Password;
            public long UploadLimit;
            public int UploadsPerDay;
            public string Key => new string(Email.ToLowerInvariant().Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray());
            public string Channel => "private-items-" + Key;
        }

        private class StoredItem : CloudAppItem
        {
            [JsonProperty("file")] public string File { get; set; }
        }

        /// <summary>
        /// Starts listening unless it already does; a port held by another process is tried again
        /// on the next call.
        /// </summary>
        public static void EnsureStarted()
        {
            lock (_lock)
            {
                if (_listener != null) return;
                var listener = new HttpListener();
                listener.Prefixes.Add(BaseUrl);
                try { listener.Start(); }
                catch (Exception) { return; }
                _listener = listener;
                Task.Factory.StartNew(() =>
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext context;
                        try { context = listener.GetContext(); }
                        catch { break; }
                        Task.Factory.StartNew(() => Handle(context));
                    }
                }, TaskCreationOptions.LongRunning);
            }
        }

        private static List<Account> Accounts()
        {
            var path = Path.Combine(DataFolder, "accounts.txt");
            if (!File.Exists(path)) return new List<Account>();
            return File.ReadAllLines(path)
                .Select(l => l.Trim())
                .Where(l => l != "" && !l.StartsWith("#"))
                .Select(l => l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(p => p.Length >= 2)
                .Select(p => new Account
                {
                    Email = p[0],
                    Password = p[1],
                    UploadLimit = p.Length > 2 ? long.Parse(p[2]) : 25 * 1024 * 1024,
                    UploadsPerDay = p.Length > 3 ? int.Parse(p[3]) : 10
                }).ToList();
        }

        private static string ItemsPath(Account account) => Path.Combine(DataFolder, "items", account.Key + ".json");
        private static string FilePath(string slug) => Path.Combine(DataFolder, "files", slug);

        private static List<StoredItem> LoadItems(Account account)
        {
            var path = ItemsPath(account);
            return File.Exists(path) ? JsonConvert.DeserializeObject<List<StoredItem>>(File.ReadAllText(path)) : new List<StoredItem>();
        }

        private static void SaveItems(Account account, List<StoredItem> items)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ItemsPath(account)));
            File.WriteAllText(ItemsPath(account), JsonConvert.SerializeObject(items));
        }

        private static void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                var path = request.Url.AbsolutePath.Trim('/');
                var parts = path.Split('/');
                var method = request.HttpMethod;
                var query = HttpUtility.ParseQueryString(request.Url.Query);

                if (path == "account/sign_in" && method == "POST")
                {
                    var body = JObject.Parse(ReadBody(request));
                    var email = (string)body["email"];
                    var account = Accounts().FirstOrDefault(a => string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));
                    if (account == null || CloudApp.HashPassword(account.Email, account.Password) != (string)body["password_hash"])
                    {
                        Respond(response, 401, new { error = "Wrong e-mail or password." });
                        return;
                    }
                    var token = Guid.NewGuid().ToString("N");
                    _sessions[token] = account.Email;
                    response.AppendHeader("Set-Cookie", "_session=" + token + "; path=/");
                    Respond(response, 200, new CloudAppAccountDetails
                    {
                        Socket = new CloudAppSocketDetails
                        {
                            ApiKey = SocketService.ApiKey,
                            AuthUrl = BaseUrl + "pusher/auth",
                            Channels = new CloudAppSocketChannels { items = account.Channel }
                        }
                    });
                    return;
                }

                var signedIn = SignedIn(request);
                if (path == "pusher/auth" && method == "POST")
                {
                    var form = HttpUtility.ParseQueryString(ReadBody(request));
                    if (signedIn == null || form["channel_name"] != signedIn.Channel)
                    { Respond(response, 403, new { error = "Not allowed." }); return; }
                    Respond(response, 200, new { auth = SocketService.ApiKey + ":" + SocketService.Sign(form["socket_id"], form["channel_name"]) });
                    return;
                }

                if (parts[0] == "items")
                {
                    if (signedIn == null) { Respond(response, 401, new { error = "Sign in first." }); return; }
                    HandleItems(signedIn, request, response, parts, method, query);
                    return;
                }

                HandleShare(request, response, parts);
            }
            catch (Exception ex)
            {
                try { Respond(response, 500, new { error = ex.Message }); }
                catch { }
            }
        }

        private static void HandleItems(Account account, HttpListenerRequest request, HttpListenerResponse response, string[] parts, string method, System.Collections.Specialized.NameValueCollection query)
        {
            lock (_lock)
            {
                var items = LoadItems(account);
                var uploadsToday = items.Count(i => i.ItemType != CloudAppItemType.Bookmark && i.CreatedAt.ToLocalTime().Date == DateTime.Now.Date);

                if (parts.Length == 1 && method == "GET")
                {
                    int perPage = int.Parse(query["per_page"] ?? "5"), page = int.Parse(query["page"] ?? "1");
                    Respond(response, 200, items.Where(i => i.DeletedAt == null).OrderByDescending(i => i.CreatedAt).Skip((page - 1) * perPage).Take(perPage).ToList());
                    return;
                }

                if (parts.Length == 2 && (parts[1] == "new" || parts[1] == "upload"))
                {
                    var size = parts[1] == "new" ? long.Parse(query["size"] ?? "0") : request.ContentLength64;
                    if (size > account.UploadLimit) { Respond(response, 413, new { error = "Upload size exceeded limit." }); return; }
                    if (uploadsToday >= account.UploadsPerDay) { Respond(response, 429, new { error = "Daily upload limit exceeded." }); return; }
                    if (parts[1] == "new") { Respond(response, 200, new { max_upload_size = account.UploadLimit }); return; }
                }

                StoredItem item;
                string eventName = "update";
                if (parts.Length == 1 && method == "POST")
                {
                    var body = JObject.Parse(ReadBody(request));
                    item = NewItem((string)body["name"], CloudAppItemType.Bookmark);
                    item.RedirectUrl = (string)body["redirect_url"];
                    item.ContentUrl = item.DownloadUrl = null;
                    items.Add(item);
                    eventName = "create";
                }
                else if (parts.Length == 2 && parts[1] == "upload" && method == "POST")
                {
                    var name = query["name"] ?? "file";
                    item = NewItem(name, TypeOf(name));
                    Directory.CreateDirectory(Path.GetDirectoryName(FilePath(item.File)));
                    long received;
                    using (var file = File.Create(FilePath(item.File)))
                    {
                        request.InputStream.CopyTo(file);
                        received = file.Length;
                    }
                    if (received != request.ContentLength64)
                    {
                        // The upload was broken off (cancelled): nothing is added.
                        File.Delete(FilePath(item.File));
                        Respond(response, 400, new { error = "The upload was incomplete." });
                        return;
                    }
                    items.Add(item);
                    eventName = "create";
                }
                else
                {
                    item = parts.Length == 2 ? items.FirstOrDefault(i => i.File == parts[1] && i.DeletedAt == null) : null;
                    if (item == null) { Respond(response, 404, new { error = "No such item." }); return; }
                    if (method == "PUT")
                    {
                        var body = JObject.Parse(ReadBody(request));
                        if (body["name"] != null) item.Name = (string)body["name"];
                        if (body["private"] != null) item.Private = (bool)body["private"];
                    }
                    else if (method == "DELETE")
                        item.DeletedAt = DateTime.UtcNow;
                    else if (method != "GET")
                    { Respond(response, 405, new { error = "Not allowed." }); return; }
                }

                if (method != "GET")
                {
                    SaveItems(account, items);
                    SocketService.Publish(account.Channel, eventName, JsonConvert.SerializeObject(item));
                }
                Respond(response, 200, item);
            }
        }

        /// <summary>
        /// Items at their share URL: a bookmark redirects, a file is sent as it is (at /slug and
        /// /slug/name) or as an attachment (/slug/download).
        /// </summary>
        private static void HandleShare(HttpListenerRequest request, HttpListenerResponse response, string[] parts)
        {
            StoredItem item;
            lock (_lock)
                item = Accounts().SelectMany(LoadItems).FirstOrDefault(i => i.File == parts[0] && i.DeletedAt == null);
            if (item == null) { Respond(response, 404, new { error = "No such item." }); return; }
            if (item.ItemType == CloudAppItemType.Bookmark)
            {
                response.Redirect(item.RedirectUrl);
                response.Close();
                return;
            }
            if (parts.Length > 1 && parts[1] == "download")
                response.AppendHeader("Content-Disposition", "attachment; filename=\"" + item.Name + "\"");
            response.ContentType = MimeMapping.GetMimeMapping(item.Name);
            var bytes = File.ReadAllBytes(FilePath(item.File));
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private static StoredItem NewItem(string name, CloudAppItemType type)
        {
            string slug;
            lock (_random)
                slug = new string(Enumerable.Range(0, 10).Select(_ => "abcdefghijkmnpqrstuvwxyz23456789"[_random.Next(32)]).ToArray());
            return new StoredItem
            {
                File = slug,
                Href = BaseUrl + "items/" + slug,
                Name = name,
                Url = BaseUrl + slug,
                ContentUrl = BaseUrl + slug + "/" + Uri.EscapeDataString(name),
                DownloadUrl = BaseUrl + slug + "/download",
                ItemType = type,
                CreatedAt = DateTime.UtcNow
            };
        }

        private static CloudAppItemType TypeOf(string name)
        {
            switch (Path.GetExtension(name).ToLowerInvariant())
            {
                case ".png": case ".jpg": case ".jpeg": case ".gif": case ".bmp": return CloudAppItemType.Image;
                case ".txt": return CloudAppItemType.Text;
                case ".zip": return CloudAppItemType.Archive;
                case ".mp3": case ".wav": return CloudAppItemType.Audio;
                case ".mp4": case ".avi": return CloudAppItemType.Video;
                default: return CloudAppItemType.Unknown;
            }
        }

        private static Account SignedIn(HttpListenerRequest request)
        {
            var cookie = request.Cookies["_session"];
            if (cookie == null || !_sessions.TryGetValue(cookie.Value, out var email)) return null;
            return Accounts().FirstOrDefault(a => a.Email == email);
        }

        private static string ReadBody(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        private static void Respond(HttpListenerResponse response, int status, object body)
        {
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
            response.StatusCode = status;
            response.ContentType = "application/json";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
