using System;
using System.Runtime.InteropServices;

namespace Uploadinator
{
    static class NativeMethods
    {
        public const int HWND_BROADCAST = 0xffff;
        public const int WM_HOTKEY = 0x0312;

        /// <summary>
        /// The message that tells every running copy to exit. Where user32 is missing (not
        /// Windows) no copy can be told, and a private application message stands in.
        /// </summary>
        public static readonly int WM_CLOSEFLUFFY = RegisterCloseMessage();

        private static int RegisterCloseMessage()
        {
            try
            {
                return RegisterWindowMessage("WM_CLOSEFLUFFY");
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return 0x8000 + 0x0F1F;
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int RegisterWindowMessage(string message);

        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>
        /// Frees an icon handle made by Bitmap.GetHicon. Where user32 is missing nothing is freed.
        /// </summary>
        public static void DestroyIconHandle(IntPtr handle)
        {
            try
            {
                if (handle != IntPtr.Zero)
                    DestroyIcon(handle);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
            }
        }

        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left, Top, Right, Bottom;
        }
    }
}
