using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Uploadinator
{
    static class Helpers
    {
        /// <summary>
        /// Tells the other running copies to exit. Where the broadcast can't be sent (no user32),
        /// nothing is told.
        /// </summary>
        public static void CloseOtherInstances()
        {
            try
            {
                NativeMethods.PostMessage((IntPtr)NativeMethods.HWND_BROADCAST, NativeMethods.WM_CLOSEFLUFFY, IntPtr.Zero, IntPtr.Zero);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
            }
        }

        /// <summary>
        /// Puts the text on the clipboard. When that fails and showBalloonOnFailure is set, the
        /// failure is reported in a balloon.
        /// </summary>
        public static void SetClipboard(string text, bool showBalloonOnFailure)
        {
            try
            {
                Clipboard.SetText(text);
            }
            catch (Exception ex) when (ex is ExternalException || ex is ThreadStateException || ex is ArgumentNullException)
            {
                if (showBalloonOnFailure)
                    Program._iconHandler.ShowBalloon(Strings.NotificationTitleWarning, Strings.NotificationButClipboardFailed, ToolTipIcon.Warning);
            }
        }

        public static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[32768];
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, read);
            }
        }

        /// <summary>
        /// Sets the label's text and links the first occurrence of linkText in it; a text without
        /// it gets no link.
        /// </summary>
        public static void LinkifyText(LinkLabel linkLabel, string text, string linkText)
        {
            linkLabel.Text = text;
            var start = string.IsNullOrEmpty(linkText) ? -1 : text.IndexOf(linkText, StringComparison.Ordinal);
            linkLabel.LinkArea = start < 0 ? new LinkArea(0, 0) : new LinkArea(start, linkText.Length);
        }
    }
}
