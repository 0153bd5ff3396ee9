// Stand-in for the CloudAppSharp client library of the online sharing service. The service itself
// is CloudAppService (beside this file), run in this process on 127.0.0.1; every item call goes to
// it over HTTP through Proxy, as the real client's calls go to the online service.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CloudAppSharp
{
    public class CloudApp
    {
        public string UserAgent { get; set; } = "CloudAppSharp";
        public IWebProxy Proxy { get; set; }
        public CookieContainer CookieContainer { get; private set; } = new CookieContainer();
        public CloudAppAccountDetails AccountDetails { get; private set; }
        public bool IsConnected => AccountDetails != null;

        public event EventHandler Connecting;
        public event AsyncCompletedEventHandler ConnectionCompleted;

        public CloudApp()
        {
            CloudAppService.EnsureStarted();
        }

        /// <summary>
        /// The hash that stands for the password: what Settings.PasswordHash keeps and the
        /// sign-in sends.
        /// </summary>
        public static string HashPassword(string email, string password)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(email.ToLowerInvariant() + ":" + password))).Replace("-", "").ToLowerInvariant();
        }

        /// <summary>
        /// Signs in on a worker thread; Connecting is raised at once and ConnectionCompleted on the
        /// calling thread's context when done, with Error set on failure.
        /// </summary>
        public void ConnectAsync(string email, string passwordHash)
        {
            CloudAppService.EnsureStarted();
            var operation = AsyncOperationManager.CreateOperation(null);
            Connecting?.Invoke(this, EventArgs.Empty);
            Task.Factory.StartNew(() =>
            {
                Exception error = null;
                try { Connect(email, passwordHash); }
                catch (Exception ex) { error = ex; }
                operation.PostOperationCompleted(_ => ConnectionCompleted?.Invoke(this, new AsyncCompletedEventArgs(error, false, null)), null);
            });
        }

        private void Connect(string email, string passwordHash)
        {
            var cookies = new CookieContainer();
            var request = CreateRequest("POST", "account/sign_in", cookies);
            var details = JsonConvert.DeserializeObject<CloudAppAccountDetails>(Send(request, JsonConvert.SerializeObject(new { email, password_hash = passwordHash })));
            CookieContainer = cookies;
            AccountDetails = details;
        }

        public List<CloudAppItem> GetItems(int perPage, int page = 1) =>
            JsonConvert.DeserializeObject<List<CloudAppItem>>(Send(CreateRequest("GET", $"items?per_page={perPage}&page={page}")));

        public CloudAppItem AddBookmark(string url, string name) =>
            SendItem(CreateRequest("POST", "items"), new { name, redirect_url = url });

        public CloudAppItem SetPrivacy(CloudAppItem item, bool isPrivate) =>
            SendItem(CreateRequest("PUT", item.Href), new { @private = isPrivate });

        public CloudAppItem RenameItem(CloudAppItem item, string name) =>
            SendItem(CreateRequest("PUT", item.Href), new { name });

        public CloudAppItem DeleteItem(CloudAppItem item) =>
            SendItem(CreateRequest("DELETE", item.Href), null);

        internal CloudAppItem SendItem(HttpWebRequest request, object body) =>
            JsonConvert.DeserializeObject<CloudAppItem>(Send(request, body == null ? null : JsonConvert.SerializeObject(body)));

        internal HttpWebRequest CreateRequest(string method, string pathOrUrl, CookieContainer cookies = null)
        {
            var url = pathOrUrl.StartsWith("http") ? pathOrUrl : CloudAppService.BaseUrl + pathOrUrl;
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.UserAgent = UserAgent;
            request.Proxy = Proxy;
            request.CookieContainer = cookies ?? CookieContainer;
            request.Accept = "application/json";
            return request;
        }

        /// <summary>
        /// Sends the request with an optional JSON body and returns the answer's text. HTTP errors
        /// and connection failures come out as the WebException that the request threw.
        /// </summary>
        internal static string Send(HttpWebRequest request, string jsonBody = null)
        {
            if (jsonBody != null)
            {
                var bytes = Encoding.UTF8.GetBytes(jsonBody);
                request.ContentType = "application/json";
                request.ContentLength = bytes.Length;
                using (var stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }
    }

    public class CloudAppAccountDetails
    {
        [JsonProperty("socket")] public CloudAppSocketDetails Socket { get; set; }
    }

    public class CloudAppSocketDetails
    {
        [JsonProperty("api_key")] public string ApiKey { get; set; }
        [JsonProperty("auth_url")] public string AuthUrl { get; set; }
        [JsonProperty("channels")] public CloudAppSocketChannels Channels { get; set; }
    }

    public class CloudAppSocketChannels
    {
        [JsonProperty("items")] public string items { get; set; }
    }
}
