/*
 * Covers the options dialog and the global hotkeys after signing in. The options test turns on
 * startup, sets a clipboard hotkey and sets a custom proxy on a closed local port, then closes the
 * dialogs. It then checks the Run registry value and the saved hotkey JSON, and that the failing
 * proxy is switched off with a balloon. Reopening and clearing startup removes the Run value
 * again. The hotkey test reaches the hotkey handler's private window by reflection and feeds a
 * message to its WndProc, as the system would for a pressed hotkey.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Uploadinator;
using Uploadinator.Properties;
using Xunit;

namespace Tests
{
    [Collection("App")]
    public class OptionsAndHotkeysTests
    {
        private readonly AppFixture _app;

        public OptionsAndHotkeysTests(AppFixture app)
        {
            _app = app;
            _app.SignIn();
        }

        private static int ClosedPort()
        {
            // Port 0 lets the system pick a free port, which is closed again at once, so
            // connections to it are refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void Options_SaveOnClose_SetTheRunValue_AndApplyTheProxy()
        {
            _app.ClickMenu("menuItemOptions");
            var options = _app.OpenForm<FormOptions>();
            var proxyPort = ClosedPort();
            _app.Ui(() =>
            {
                AppFixture.Find<CheckBox>(options, "checkBoxStartup").Checked = true;
                var clipboardKeys = AppFixture.Find<HotkeyInputBox>(options, "keyInputBoxClipboard");
                // OnKeyDown is raised directly with Ctrl+Shift+F9, the way the box records a
                // pressed combination.
                AppFixture.Call(clipboardKeys, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.Shift | Keys.F9));
                AppFixture.Find<CheckBox>(options, "checkBoxCustomConnection").Checked = true;
            });

            // The custom connection: a proxy on this machine that nothing answers.
            _app.Post(() => AppFixture.Call(AppFixture.Find<wyDay.Controls.LinkLabel2>(options, "linkLabelCustomConnection"), "OnClick", EventArgs.Empty));
            var proxy = _app.OpenForm<FormProxy>();
            _app.Ui(() =>
            {
                AppFixture.Find<RadioButton>(proxy, "radioButtonCustomProxy").Checked = true;
                AppFixture.Find<TextBox>(proxy, "textBoxProxy").Text = "127.0.0.1";
                AppFixture.Find<TextBox>(proxy, "textBoxProxyPort").Text = proxyPort.ToString();
                proxy.Close();
            });
            _app.Ui(() => options.Close());

            using (var run = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"))
                Assert.Equal("\"" + Application.ExecutablePath + "\"", run.GetValue("Uploadinator"));
            // The hotkey is stored as JSON holding each modifier flag and the key name.
            Assert.Equal("{\"Alt\":false,\"Control\":true,\"Shift\":true,\"Windows\":false,\"KeyCode\":\"F9\"}", Settings.Default.ClipboardHotkeyKeys);

            // The proxy that failed its test is switched off again, and that is said.
            _app.TakeBalloon(Strings.ErrorProxyFailure);
            // Reload rereads the saved settings, so what is checked is what was stored, not only
            // the values in memory.
            Settings.Default.Reload();
            Assert.False(Settings.Default.ProxyCustom);
            Assert.True(Settings.Default.Startup);

            _app.ClickMenu("menuItemOptions");
            options = _app.OpenForm<FormOptions>();
            _app.Ui(() =>
            {
                Assert.Equal("Ctrl + Shift + F9", AppFixture.Find<HotkeyInputBox>(options, "keyInputBoxClipboard").Text);
                // The region hotkey wasn't touched and keeps its value.
                Assert.Equal("Ctrl + Shift + PrtScr", AppFixture.Find<HotkeyInputBox>(options, "keyInputBoxRegion").Text);
                AppFixture.Find<CheckBox>(options, "checkBoxStartup").Checked = false;
                AppFixture.Find<CheckBox>(options, "checkBoxCustomConnection").Checked = false;
                options.Close();
            });
            using (var run = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"))
                Assert.Null(run.GetValue("Uploadinator"));
        }

        private void PressHotkey(int id)
        {
            // _window is the handler's private static window. A message is built for its handle
            // with the hotkey id as WParam and passed to its protected WndProc.
            var window = typeof(HotkeysHandler).GetField("_window", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var message = Message.Create(((NativeWindow)window).Handle, 0x0312, (IntPtr)id, IntPtr.Zero);
            window.GetType().GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { message });
        }

        [Fact]
        public void GlobalHotkeys_RunTheirAction()
        {
            var clipboard = _app.NextItemAdded(() => _app.Ui(() =>
            {
                Clipboard.SetText("hotkey text");
                // Id 1 acts on the clipboard, and text on it is uploaded as a .txt item; id 2
                // opens the region form.
                PressHotkey(1);
            }));
            Assert.EndsWith(".txt", clipboard.Name);

            _app.Ui(() => PressHotkey(2));
            var region = _app.OpenForm<FormRegion>();
            _app.Ui(() => region.Close());
            // Closing the region form clears RegionOpened, which is waited for so later tests
            // start with no region open.
            _app.Wait(() => !Program._itemAdder.RegionOpened);
        }
    }
}
