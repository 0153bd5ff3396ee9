using System.Diagnostics;

namespace Uploadinator
{
    /// <summary>
    /// Opens the program's web addresses in the default browser.
    /// </summary>
    static class OpenWebsite
    {
        public static void Url(string url)
        {
            Process.Start(url);
        }

        public static void MyCloudApp()
        {
            Url("http://my.cl.ly");
        }

        public static void Author()
        {
            Url("http://app-site.example/");
        }

        public static void Support()
        {
            Url("http://app-site.example/help");
        }

        public static void FluffyAppTwitter()
        {
            Url("http://twitter.com/fluffyapp");
        }

        public static void Donate()
        {
            Url("http://app-site.example/donate");
        }
    }
}
