using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Uploadinator
{
    /// <summary>
    /// Connection-level network errors become a tray balloon; any other unhandled error is logged
    /// and shown in FormException with a short code.
    /// </summary>
    static class ErrorHandling
    {
        public static readonly string LogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Program.Name, "error.log");

        public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            if (!TryHandleException(e.Exception))
                ShowException(e.Exception, false);
        }

        public static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            ShowException(e.ExceptionObject as Exception ?? new Exception(Convert.ToString(e.ExceptionObject)), true);
        }

        /// <summary>
        /// True when the error is a connection-level WebException (timeout, name resolution,
        /// connect or proxy failure), shown in a balloon when showBalloon is set. HTTP status
        /// errors and every other error are left to the caller.
        /// </summary>
        public static bool TryHandleException(Exception ex, bool showBalloon = true)
        {
            var webException = ex as WebException;
            if (webException == null)
                return false;

            string message;
            switch (webException.Status)
            {
                case WebExceptionStatus.Timeout:
                    message = Strings.ErrorCloudAppTimeout;
                    break;
                case WebExceptionStatus.NameResolutionFailure:
                    message = Strings.ErrorNameResolution;
                    break;
                case WebExceptionStatus.ConnectFailure:
                    message = Strings.ErrorCloudAppConnection;
                    break;
                case WebExceptionStatus.ProxyNameResolutionFailure:
                    message = Strings.ErrorProxyFailure;
                    break;
                default:
                    return false;
            }

            if (showBalloon)
                Program._iconHandler.ShowBalloon(Strings.NotificationTitleError, message, ToolTipIcon.Error, IconHandler.IconStates.Exclamation);
            return true;
        }

        /// <summary>
        /// The code is the first 8 hex digits of a hash of the error's type and stack trace, so the
        /// same fault gives the same code.
        /// </summary>
        public static string GetErrorCode(Exception ex)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(ex.GetType().FullName + "\n" + ex.StackTrace));
                return BitConverter.ToString(hash, 0, 4).Replace("-", "");
            }
        }

        private static void ShowException(Exception ex, bool isFatal)
        {
            var logged = false;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LogPath));
                File.AppendAllText(LogPath, $"[{DateTime.Now:u}] {Program.FullName} {(isFatal ? "fatal" : "handled")}{Environment.NewLine}{ex}{Environment.NewLine}{Environment.NewLine}");
                logged = true;
            }
            catch (Exception)
            {
            }

            using (var form = new FormException(GetErrorCode(ex), logged, isFatal))
            {
                form.ShowDialog();
            }
        }
    }
}
