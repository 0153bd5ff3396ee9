using System.ComponentModel;
using System.Diagnostics;

namespace Uploadinator
{
    /// <summary>
    /// Opens the program's web addresses in the default browser.
    /// </summary>
    static class OpenWebsite
    {
        /// <summary>
        /// Where the shell can't open an address itself (Mono on Linux), xdg-open is asked to.
        /// </summary>
        public static void Url(string url)
        {
            try
            {
                Process.Start(url);
            }
            catch (Win32Exception)
            {
                Process.Start("xdg-open", url);
            }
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
