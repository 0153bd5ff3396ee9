// Stand-in for the socket service that the sharing service sends its live events through, in this
// process: sockets connect with the service's key, private channels need the service's signature,
// and each event reaches the channel's subscribers on a background thread, as a socket's would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace CloudAppSharp
{
    internal static class SocketService
    {
        private static readonly string _secret = Guid.NewGuid().ToString("N");
        private static readonly List<KeyValuePair<string, Action<string, string>>> _subscribers = new List<KeyValuePair<string, Action<string, string>>>();
        private static int _lastSocket;

        public static string ApiKey => "standin-socket-key";

        public static string Connect(string apiKey)
        {
            if (apiKey != ApiKey) throw new InvalidOperationException("Unknown socket key.");
            return Interlocked.Increment(ref _lastSocket) + "." + Environment.TickCount;
        }

        public static string Sign(string socketId, string channelName)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(_secret)))
                return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(socketId + ":" + channelName))).Replace("-", "").ToLowerInvariant();
        }

        /// <summary>
        /// A private channel takes the "key:signature" answer of the authentication request.
        /// </summary>
        public static void Subscribe(string socketId, string channelName, string auth, Action<string, string> onEvent)
        {
            if (channelName.StartsWith("private-") && auth != ApiKey + ":" + Sign(socketId, channelName))
                throw new UnauthorizedAccessException("The channel's signature is wrong.");
            lock (_subscribers)
                _subscribers.Add(new KeyValuePair<string, Action<string, string>>(channelName, onEvent));
        }

        public static void Publish(string channelName, string eventName, string data)
        {
            List<Action<string, string>> targets;
            lock (_subscribers)
                targets = _subscribers.Where(s => s.Key == channelName).Select(s => s.Value).ToList();
            foreach (var target in targets)
                ThreadPool.QueueUserWorkItem(_ => target(eventName, data));
        }
    }
}
