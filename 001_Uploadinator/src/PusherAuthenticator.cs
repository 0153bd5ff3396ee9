/*
 * Sends one form-encoded POST per channel authorization and returns the response body as a string
 * without parsing it. The cookie container is the caller's, so the request carries whatever
 * session those cookies hold.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using CloudAppSharp;
using Pusher;

namespace Uploadinator
{
    /// <summary>
    /// Authenticates the private items channel: the socket id and channel name are posted to the
    /// socket's AuthUrl with the sign-in cookies, and the service's answer is handed back.
    /// </summary>
    class PusherAuthenticator : IAuthenticator
    {
        private readonly CloudAppSocketDetails _socketDetails;
        private readonly CookieContainer _cookieContainer;

        public PusherAuthenticator(CloudAppSocketDetails socketDetails, CookieContainer cookieContainer)
        {
            _socketDetails = socketDetails;
            _cookieContainer = cookieContainer;
        }

        public async Task<string> AuthenticateAsync(string channelName, string socketId)
        {
            var request = (HttpWebRequest)WebRequest.Create(_socketDetails.AuthUrl);
            request.Method = "POST";
            request.CookieContainer = _cookieContainer;
            request.ContentType = "application/x-www-form-urlencoded";
            // Both values are URL-encoded so characters such as & or = in them can't split the
            // form fields.
            var body = Encoding.UTF8.GetBytes("socket_id=" + WebUtility.UrlEncode(socketId) + "&channel_name=" + WebUtility.UrlEncode(channelName));
            // The body must be written and its stream closed before the response is requested.
            using (var stream = await request.GetRequestStreamAsync())
            {
                await stream.WriteAsync(body, 0, body.Length);
            }
            // HttpWebRequest throws WebException for an error status, so a refused authorization
            // reaches the caller as an exception, not as a returned body.
            using (var response = await request.GetResponseAsync())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return await reader.ReadToEndAsync();
            }
        }
    }
}
