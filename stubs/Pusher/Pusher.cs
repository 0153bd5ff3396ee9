// Stand-in for the Pusher socket client library. Its sockets are those of the in-process socket
// service (CloudAppSharp's SocketService); a private channel is authenticated through the given
// Authenticator, and events arrive on a background thread.
using System;
using System.Threading.Tasks;
using CloudAppSharp;
using Newtonsoft.Json.Linq;

namespace Pusher
{
    public interface IAuthenticator
    {
        /// <summary>
        /// Returns the auth server's answer, JSON with an "auth" member.
        /// </summary>
        Task<string> AuthenticateAsync(string channelName, string socketId);
    }

    public class Options
    {
        public IAuthenticator Authenticator { get; set; }
    }

    public class EventEmittedEventArgs : EventArgs
    {
        public string EventName { get; set; }
        public string Data { get; set; }
    }

    public class Channel
    {
        public event EventHandler<EventEmittedEventArgs> EventEmitted;

        internal void Emit(string eventName, string data) =>
            EventEmitted?.Invoke(this, new EventEmittedEventArgs { EventName = eventName, Data = data });
    }

    public class Pusher
    {
        private readonly string _apiKey;
        private readonly Options _options;

        private string _socketId;

        public Pusher(Connections.IConnectionFactory connectionFactory, string apiKey, Options options = null)
        {
            _apiKey = apiKey;
            _options = options ?? new Options();
        }

        public Task ConnectAsync() => Task.Run(() => { _socketId = SocketService.Connect(_apiKey); });

        public async Task<Channel> SubscribeToChannelAsync(string channelName)
        {
            string auth = null;
            if (channelName.StartsWith("private-"))
                auth = (string)JObject.Parse(await _options.Authenticator.AuthenticateAsync(channelName, _socketId))["auth"];
            var channel = new Channel();
            SocketService.Subscribe(_socketId, channelName, auth, channel.Emit);
            return channel;
        }
    }
}

namespace Pusher.Connections
{
    public interface IConnectionFactory { }
}

namespace Pusher.Connections.Net
{
    public class WebsocketConnectionFactory : IConnectionFactory { }
}
