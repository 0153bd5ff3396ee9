/*
 * Starts the app once for a test run, runs its UI thread, and gives tests ways to drive that
 * thread and wait on it. Before the app starts, the constructor sets up everything it reads at
 * startup: the environment variables, an account file, a script on PATH that stands in for the
 * browser, a plugin copy and an updater plist. It then invokes Program.Main by reflection on a
 * dedicated STA thread and waits for the main window. A 50 ms UI timer then records each dialog.
 * Tests act through Ui, Post, Wait and Take, which the higher helpers build on, and they read
 * Program's static fields directly or by reflection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CloudAppSharp;
using Uploadinator;
using Uploadinator.Properties;
using Xunit;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// xUnit gives every test class marked [Collection("App")] the same AppFixture instance.
    /// Because parallel runs are disabled for the assembly, these tests run one at a time against
    /// the one app.
    /// </summary>
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture> { }

    /// <summary>
    /// Starts FluffyApp once for the whole run, as its Main starts it, on a UI thread of its own,
    /// with the sharing-service stand-in on a port and in a folder of this run. A timer on the UI
    /// thread records every message box and tray balloon and answers the message boxes.
    /// </summary>
    public class AppFixture : IDisposable
    {
        /// <summary>
        /// The single account that SetAccount writes and that SignIn and OtherClient use.
        /// </summary>
        public const string Email = "tester@example.com";
        public const string Password = "secret";
        /// <summary>
        /// A new GUID each run, so no run shares service data or the browser log with another.
        /// </summary>
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "fluffytests-" + Guid.NewGuid().ToString("N"));
        public static readonly string DataFolder = Path.Combine(Root, "service");
        public static readonly string BrowserLog = Path.Combine(Root, "browser.txt");
        public static readonly string AppFolder = Path.GetDirectoryName(typeof(Program).Assembly.Location);

        /// <summary>
        /// Entries are "caption: text", in the order seen; nothing removes them, so Take can match
        /// an entry from an earlier test.
        /// </summary>
        public readonly ConcurrentQueue<string> Messages = new ConcurrentQueue<string>();
        public readonly ConcurrentQueue<string> Balloons = new ConcurrentQueue<string>();
        /// <summary>
        /// Read when each message box is first seen, so a test sets it before the action that opens
        /// the box.
        /// </summary>
        public DialogResult MessageAnswer = DialogResult.Yes;
        public Type ContentAtStart;
        public Thread UiThread;

        public AppFixture()
        {
            Directory.CreateDirectory(DataFolder);
            // 1000 uploads a day, with the default limit of 5 * 1024 * 1024 = 5242880 bytes.
            SetAccount(1000);
            Environment.SetEnvironmentVariable("CLOUDAPP_DATA", DataFolder);
            // Next(5000) gives 0 to 4999, so the port is between 40000 and 44999.
            Environment.SetEnvironmentVariable("CLOUDAPP_PORT", (40000 + new Random().Next(5000)).ToString());

            // The browser that links open: a script that writes down the address.
            var bin = Path.Combine(Root, "bin");
            Directory.CreateDirectory(bin);
            // The ':' separator and the xdg-open name are for a Unix PATH; the script comes before
            // any system xdg-open.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> '" + BrowserLog + "'\n");
            // Waits for chmod, so the script is executable before the app can open a link.
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();

            // Keys that every Windows has and this host doesn't.
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run").Dispose();

            // A plugin (this assembly's TextPlugin) and an appcast with a newer version.
            Directory.CreateDirectory(Path.Combine(AppFolder, "Plugins"));
            File.Copy(typeof(AppFixture).Assembly.Location, Path.Combine(AppFolder, "Plugins", "TestPlugin.dll"), true);
            var appcast = Path.Combine(Root, "appcast.xml");
            File.WriteAllText(appcast, "<rss xmlns:sparkle=\"http://www.andymatuschak.org/xml-namespaces/sparkle\"><channel><item><enclosure sparkle:version=\"9.9.9\" url=\"http://app-site.example/new\" /></item></channel></rss>");
            Directory.CreateDirectory(Path.GetDirectoryName(UpdaterPlist));
            // new Uri turns the path into a file URI that the updater can download. The plist has
            // no SUEnableAutomaticChecks key, so the updater reads automatic checks as off and
            // checks only when asked.
            File.WriteAllText(UpdaterPlist, "<plist version=\"1.0\"><dict><key>SUFeedURL</key><string>" + new Uri(appcast) + "</string></dict></plist>");

            // ReactiveUI gives a test runner schedulers of its own; the app is to run as it does
            // on its own, with its UI thread as Rx's main thread.
            Splat.ModeDetector.OverrideModeDetector(new NotInTestRunner());
            // Restores the default settings, so values saved by an earlier run don't carry over.
            Settings.Default.Reset();
            // Program's mutex belongs to the thread that first touches Program: the UI thread.
            var started = new ManualResetEventSlim();
            UiThread = new Thread(() =>
            {
                // Runs Program's static constructor here before signalling, and started.Wait keeps
                // the test thread from touching Program first.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Program).TypeHandle);
                started.Set();
                // Main is private and static and takes an empty argument array. It runs the
                // message loop and does not return while the app is up.
                typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
            });
            // WinForms needs an STA thread for OLE features such as drag and drop and the
            // clipboard.
            UiThread.SetApartmentState(ApartmentState.STA);
            // A background thread, so the app's loop doesn't keep the test process alive at the
            // end.
            UiThread.IsBackground = true;
            UiThread.Start();
            started.Wait();
            // direct: true because Invoke on a window without a handle throws, so the condition
            // runs on this thread.
            Wait(() => Program._formWindow != null && Program._formWindow.IsHandleCreated && Program._formWindow.Visible, direct: true);
            Ui(() =>
            {
                // Single throws unless the window holds exactly one child form at this moment.
                ContentAtStart = Program._formWindow.Controls.OfType<Form>().Single().GetType();
                // A WinForms timer ticks on the UI thread, where the open forms can be read. It
                // keeps ticking during a modal box, because the box's loop pumps messages.
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) => WatchDialogs();
                timer.Start();
            });
        }

        /// <summary>
        /// The tray icon is removed while the display is still there; left to its finalizer, it
        /// takes the runner down at its end.
        /// </summary>
        public void Dispose() => Program._iconHandler.SuperNotifyIcon.Dispose();

        public static string UpdaterPlist => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "com.melmevio.FluffyApp.plist");

        public static CloudApp CloudApp => (CloudApp)typeof(Program).GetField("_cloudApp", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        /// <summary>
        /// Overwrites the file, so the account it writes is the only one. For example,
        /// SetAccount(3) writes "&lt;email&gt; &lt;password&gt; 5242880 3".
        /// </summary>
        public static void SetAccount(int uploadsPerDay, long uploadLimit = 5 * 1024 * 1024) =>
            File.WriteAllText(Path.Combine(DataFolder, "accounts.txt"), $"{Email} {Password} {uploadLimit} {uploadsPerDay}\n");

        /// <summary>
        /// Each form is recorded and answered only once. The set is never cleared.
        /// </summary>
        private readonly HashSet<Form> _seen = new HashSet<Form>();

        private void WatchDialogs()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!_seen.Add(form))
                    continue;
                var type = form.GetType();
                // Dialogs are matched by type name and read through the non-public fields of the
                // WinForms implementation's own types.
                if (type.Name == "MessageBoxForm")
                {
                    Messages.Enqueue(form.Text + ": " + type.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                    // The answer is copied now, so a later change to MessageAnswer doesn't reach
                    // this box. Setting DialogResult on a modal form closes it with that result.
                    var answer = MessageAnswer;
                    form.BeginInvoke((Action)(() => form.DialogResult = answer));
                }
                else if (type.Name == "BalloonWindow")
                {
                    Balloons.Enqueue(type.GetField("title", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form) + ": " + type.GetField("text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                }
            }
        }

        /// <summary>
        /// Invoke runs the action on the UI thread and blocks the caller until it ends; the generic
        /// form also returns the result.
        /// </summary>
        public void Ui(Action action) => Program._formWindow.Invoke(action);
        public T Ui<T>(Func<T> func) => (T)Program._formWindow.Invoke(func);

        /// <summary>
        /// For actions that open a modal dialog, which would block Ui until it closes.
        /// </summary>
        public void Post(Action action) => Program._formWindow.BeginInvoke(action);

        /// <summary>
        /// Checks the condition every 50 ms until it holds, or throws once the time is past (about
        /// 300 tries by default). The caller's file and line name the wait in the message.
        /// </summary>
        public void Wait(Func<bool> condition, int milliseconds = 15000, bool direct = false, [System.Runtime.CompilerServices.CallerFilePath] string file = "", [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            // Unless direct is set, the condition runs on the UI thread through Ui.
            while (!(direct ? condition() : Ui(condition)))
            {
                if (DateTime.Now > end)
                    throw new XunitException($"Timed out waiting for the app ({Path.GetFileName(file)}:{line}).");
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// find runs inside the waited condition, so on the UI thread. It returns its first
        /// non-null result.
        /// </summary>
        public T WaitFor<T>(Func<T> find, int milliseconds = 15000) where T : class
        {
            T found = null;
            Wait(() => (found = find()) != null, milliseconds);
            return found;
        }

        public T OpenForm<T>() where T : Form => WaitFor(() => Application.OpenForms.OfType<T>().FirstOrDefault());

        /// <summary>
        /// owner may be a Type, for a static field; otherwise the field is read from the object.
        /// Public fields are not found.
        /// </summary>
        public static T Field<T>(object owner, string name) =>
            (T)(owner as Type ?? owner.GetType()).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(owner is Type ? null : owner);

        /// <summary>
        /// Finds only non-public instance methods.
        /// </summary>
        public static object Call(object owner, string name, params object[] args) =>
            owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);

        /// <summary>
        /// Searches all nested controls; Single throws unless exactly one has the name.
        /// </summary>
        public static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        /// <summary>
        /// Posted, because the menu item may open a modal dialog.
        /// </summary>
        public void ClickMenu(string name) => Post(() => Field<MenuItem>(Program._iconHandler, name).PerformClick());

        /// <summary>
        /// Null while the sign-in screen is showing.
        /// </summary>
        public FormMain Main => Ui(() => Program._formWindow.Controls.OfType<FormMain>().SingleOrDefault());

        /// <summary>
        /// Signs in through the sign-in screen unless the items screen is already up.
        /// </summary>
        public FormMain SignIn()
        {
            if (Main == null)
            {
                Ui(() =>
                {
                    var login = Program._formWindow.Controls.OfType<FormLogin>().Single();
                    Find<TextBox>(login, "textBoxEmail").Text = Email;
                    Find<TextBox>(login, "textBoxPassword").Text = Password;
                    Find<Button>(login, "buttonLogin").PerformClick();
                });
                Wait(() => Main != null);
            }
            // Even when already signed in, waits until the items refresh has finished.
            Wait(() => !Main.ViewModel.IsRefreshing);
            return Main;
        }

        public string TakeBalloon(string text) => Take(Balloons, "balloon", text);
        public string TakeMessage(string text) => Take(Messages, "message", text);

        /// <summary>
        /// Searches from the oldest entry for one containing the text, for up to 10 seconds,
        /// without removing it.
        /// </summary>
        private static string Take(ConcurrentQueue<string> seen, string kind, string text)
        {
            var end = DateTime.Now.AddSeconds(10);
            while (DateTime.Now < end)
            {
                var found = seen.FirstOrDefault(b => b.Contains(text));
                if (found != null)
                    return found;
                Thread.Sleep(50);
            }
            throw new XunitException($"No {kind} with \"{text}\"; seen: {string.Join(" | ", seen)}");
        }

        /// <summary>
        /// Waits for the next item that the adder reports, after the action.
        /// </summary>
        public CloudAppItem NextItemAdded(Action action, int milliseconds = 15000)
        {
            CloudAppItem item = null;
            // The subscription is made before the action, so an item reported while the action
            // runs is not missed; the using removes it afterwards.
            using (Program._itemAdder.ItemAdded.Subscribe(x => item = x))
            {
                action();
                Wait(() => item != null, milliseconds);
            }
            return item;
        }

        /// <summary>
        /// Another client of the same account, as a second computer would be.
        /// </summary>
        public static CloudApp OtherClient()
        {
            // A separate connection with the same account. It waits up to 10 seconds for
            // ConnectionCompleted.
            var client = new CloudApp();
            var done = new ManualResetEventSlim();
            AsyncCompletedEventArgs result = null;
            client.ConnectionCompleted += (s, e) => { result = e; done.Set(); };
            client.ConnectAsync(Email, CloudApp.HashPassword(Email, Password));
            done.Wait(10000);
            Assert.Null(result.Error);
            return client;
        }

        public static byte[] Download(string url)
        {
            using (var client = new System.Net.WebClient())
                return client.DownloadData(url);
        }

        /// <summary>
        /// Lists /proc entries that start with a digit (process ids) and keeps those whose cmdline
        /// contains the text. cmdline separates arguments with NUL bytes, so the text must lie
        /// within one argument. A process whose cmdline can't be read counts as no match.
        /// </summary>
        public static int[] Processes(string commandLinePart) => Directory.GetDirectories("/proc")
            .Where(d => char.IsDigit(Path.GetFileName(d)[0]))
            .Where(d => { try { return File.ReadAllText(Path.Combine(d, "cmdline")).Contains(commandLinePart); } catch (Exception) { return false; } })
            .Select(d => int.Parse(Path.GetFileName(d))).ToArray();

        public static void Kill(string commandLinePart)
        {
            foreach (var id in Processes(commandLinePart))
            {
                // A process that exits between the listing and Kill is skipped.
                try { Process.GetProcessById(id).Kill(); }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// One line for each address the script wrote; empty before any link has opened.
        /// </summary>
        public static string[] BrowserUrls() => File.Exists(BrowserLog) ? File.ReadAllLines(BrowserLog) : new string[0];
    }

    public class NotInTestRunner : Splat.IModeDetector
    {
        /// <summary>
        /// Always false, so Splat reports that no unit-test runner is present.
        /// </summary>
        public bool? InUnitTestRunner() => false;
    }
}
