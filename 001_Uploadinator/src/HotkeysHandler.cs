/*
 * Keeps up to four system-wide hotkeys registered on one hidden native window and turns their
 * presses into uploads. Init makes that window once and calls Refresh, which drops ids 1 to 4 and
 * registers again those the settings enable. Windows then posts WM_HOTKEY with the id to the
 * window, whose WndProc hands it to HotkeyPressed. The window handle is the state every call
 * shares, so Refresh before Init does nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Uploadinator.Properties;

namespace Uploadinator
{
    /// <summary>
    /// Registers the global hotkeys that the settings turn on with a hidden window: the clipboard
    /// hotkey uploads the clipboard, the region hotkey opens region capture, and with
    /// AutoScreenshots PrtScr (the screen) and Alt+PrtScr (the active window) upload a screenshot.
    /// </summary>
    static class HotkeysHandler
    {
        /// <summary>
        /// The ids go to RegisterHotKey and come back as WParam; Refresh's loops rely on them
        /// running 1 to 4 without gaps.
        /// </summary>
        private const int ClipboardHotkeyId = 1;
        private const int RegionHotkeyId = 2;
        private const int ScreenshotHotkeyId = 3;
        private const int WindowScreenshotHotkeyId = 4;

        /// <summary>
        /// Bits of RegisterHotKey's modifier mask, combined with OR: Ctrl+Shift gives 0x2 | 0x4 =
        /// 0x6.
        /// </summary>
        private const uint MOD_ALT = 0x1, MOD_CONTROL = 0x2, MOD_SHIFT = 0x4, MOD_WIN = 0x8;

        private static HotkeyWindow _window;

        public static void Init()
        {
            if (_window == null)
                _window = new HotkeyWindow();
            Refresh();
        }

        /// <summary>
        /// Registers again from the current settings. Where the hotkeys can't be registered (no
        /// user32, or a combination that another program holds) the rest goes on without them.
        /// </summary>
        public static void Refresh()
        {
            if (_window == null)
                return;

            // Unregistering every id first keeps a hotkey that was turned off from staying active,
            // and lets an unchanged one be registered anew.
            for (var id = ClipboardHotkeyId; id <= WindowScreenshotHotkeyId; id++)
                Unregister(id);

            if (Settings.Default.ClipboardHotkeyEnabled)
                Register(ClipboardHotkeyId, Settings.Default.ClipboardHotkeyKeys);
            if (Settings.Default.AutoRegion)
                Register(RegionHotkeyId, Settings.Default.AutoRegionKeys);
            if (Settings.Default.AutoScreenshots)
            {
                // Keys values below the modifier flags equal virtual-key codes, so Keys.Snapshot
                // casts straight to PrtScr's code in Register.
                Register(ScreenshotHotkeyId, 0, Keys.Snapshot);
                Register(WindowScreenshotHotkeyId, MOD_ALT, Keys.Snapshot);
            }
        }

        private static void Register(int id, string jsonHotkey)
        {
            var hotkey = new HotkeyInputBox();
            hotkey.SetHotkey(jsonHotkey);
            // A stored combination of modifiers only, or JSON that doesn't parse (the new box
            // keeps its default), gives Keys.None and registers nothing.
            if (hotkey.KeyCode == Keys.None)
                return;
            var modifiers = (hotkey.Alt ? MOD_ALT : 0) | (hotkey.Control ? MOD_CONTROL : 0) | (hotkey.Shift ? MOD_SHIFT : 0) | (hotkey.Windows ? MOD_WIN : 0);
            Register(id, modifiers, hotkey.KeyCode);
        }

        private static void Register(int id, uint modifiers, Keys key)
        {
            try
            {
                // A false return means the combination is taken or invalid; Win32Exception reads
                // the last error, which SetLastError on the import preserves.
                if (!NativeMethods.RegisterHotKey(_window.Handle, id, modifiers, (uint)key))
                    Console.WriteLine($"Hotkey {id} couldn't be registered: {new Win32Exception().Message}");
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                Console.WriteLine($"Hotkey {id} couldn't be registered: {ex.Message}");
            }
        }

        private static void Unregister(int id)
        {
            try
            {
                NativeMethods.UnregisterHotKey(_window.Handle, id);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
            }
        }

        private static void HotkeyPressed(int id)
        {
            switch (id)
            {
                case ClipboardHotkeyId:
                    Program._itemAdder.UploadClipboard();
                    break;
                case RegionHotkeyId:
                    Program._itemAdder.UploadRegion();
                    break;
                case ScreenshotHotkeyId:
                case WindowScreenshotHotkeyId:
                    // The hotkey takes PrtScr's place, so the screenshot that it would have put on
                    // the clipboard is taken here, and then the clipboard is uploaded.
                    var bounds = id == ScreenshotHotkeyId ? SystemInformation.VirtualScreen : ActiveWindowBounds();
                    // VirtualScreen spans every monitor and may start at negative coordinates,
                    // e.g. X = -1920 with a monitor left of the primary; CopyFromScreen copies
                    // from there to the bitmap's origin.
                    using (var screenshot = new Bitmap(bounds.Width, bounds.Height))
                    {
                        using (var g = Graphics.FromImage(screenshot))
                        {
                            g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
                        }
                        // The image replaces whatever the clipboard held, so UploadClipboard then
                        // finds the screenshot.
                        Clipboard.SetImage(screenshot);
                    }
                    Program._itemAdder.UploadClipboard();
                    break;
            }
        }

        private static Rectangle ActiveWindowBounds()
        {
            NativeMethods.RECT rect;
            // A failed call or an empty rectangle, e.g. Left = Right = 100, falls back to the
            // whole screen, since a bitmap with zero width or height can't be made.
            if (!NativeMethods.GetWindowRect(NativeMethods.GetForegroundWindow(), out rect) || rect.Right <= rect.Left || rect.Bottom <= rect.Top)
                return SystemInformation.VirtualScreen;
            return Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
        }

        private class HotkeyWindow : NativeWindow
        {
            public HotkeyWindow()
            {
                // No style flags are given, so the window is never shown; its only use here is
                // receiving WM_HOTKEY.
                CreateHandle(new CreateParams { Caption = "" });
            }

            protected override void WndProc(ref Message m)
            {
                if (m.Msg == NativeMethods.WM_HOTKEY)
                    HotkeyPressed(m.WParam.ToInt32());
                // Every message, hotkeys included, also goes on to the default handling.
                base.WndProc(ref m);
            }
        }
    }
}
