/*
 * Starts the tray uploader and holds the services that its forms and handlers share. Main sets up
 * the UI thread and the error handlers, then uses a named mutex to allow one running copy, with
 * /uninstall and /restart changing that check. After setting up the proxy and the CloudApp client,
 * it wires new drops to notifications and the clipboard, and runs the window with the login
 * screen. A connection that completes without error triggers AfterLogin, which starts the updater,
 * plugins and hotkeys. Restart and Logout launch a new copy with /restart, which closes this one.
 */
using CloudAppSharp;
using Installinator;
using ReactiveUI;
using Splat;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Uploadinator.Properties;

namespace Uploadinator
{
  static class Program
  {
    /// <summary>
    /// Shared client: RefreshProxy sets its proxy, and the forms, DropAdder and IconHandler all use
    /// this instance.
    /// </summary>
    private static CloudApp _cloudApp = new CloudApp();
    public static FormWindow _formWindow;
    public static IconHandler _iconHandler;
    public static DropAdder _itemAdder;

    /// <summary>
    /// Created with initial ownership, so a copy that creates the mutex owns it, and a later copy
    /// only opens it without owning it.
    /// </summary>
    static Mutex mutex = new Mutex(true, "FluffyApp's single instance mutex or: How I learned to put an amusing string in an app and pretend it's an easter egg");
    public static readonly string Name = Assembly.GetExecutingAssembly().GetName().Name;
    public static string InformationalVersion => (Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false) as AssemblyInformationalVersionAttribute[])[0].InformationalVersion;
    /// <summary>
    /// Built once at type initialization, from the assembly name and the first informational
    /// version attribute.
    /// </summary>
    public static readonly string FullName = $"{Name} {InformationalVersion}";

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      // Command handlers open dialogs and socket events change bound lists, so Rx's main thread is
      // this, the UI thread.
      SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
      RxApp.MainThreadScheduler = new System.Reactive.Concurrency.SynchronizationContextScheduler(SynchronizationContext.Current);

      Application.ThreadException += ErrorHandling.Application_ThreadException;
      Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
      AppDomain.CurrentDomain.UnhandledException += ErrorHandling.CurrentDomain_UnhandledException;

      // WaitOne with a zero wait succeeds at once for the owner of a newly created mutex, so this
      // is true only when another process holds it.
      var shouldOpen = !mutex.WaitOne(TimeSpan.Zero, true);
      Application.ApplicationExit += (s, e) => mutex.ReleaseMutex();

      if (args.Contains("/uninstall", StringComparer.InvariantCultureIgnoreCase))
      {
        Uninstaller.Run(shouldOpen);
        return;
      }

      if (args.Contains("/restart", StringComparer.InvariantCultureIgnoreCase))
      {
        // With /restart, the running copies are closed and this one carries on starting instead of
        // showing the warning, once it holds the mutex that the closed copy gives up.
        if (shouldOpen)
        {
          shouldOpen = false;
          Helpers.CloseOtherInstances();
          try { mutex.WaitOne(); }
          catch (AbandonedMutexException) { }
        }
      }

      if (shouldOpen)
      {
        MessageBox.Show("There's already a running instance of FluffyApp.", "FluffyApp", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      BackwardsCompatibility.UpgradeOldSettings();
      // Ending the Windows session goes through Application.Exit, so the exit handlers that
      // release the mutex and dispose the tray icon still run.
      Microsoft.Win32.SystemEvents.SessionEnding += (sender, e) => Application.Exit();
      // Initial setup
      RefreshProxy();
      Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
      BitmapLoader.Current = new Splat.WinForms.PlatformBitmapLoader();
      Akavache.BlobCache.ApplicationName = "FluffyApp";
      // Init CloudApp
      if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        _cloudApp.UserAgent = $"FluffyApp/{InformationalVersion} (Windows NT {Environment.OSVersion.Version.Major}.{Environment.OSVersion.Version.Minor}; .NET CLR {Environment.Version.Major}.{Environment.Version.Minor}.{Environment.Version.Build})";
      else
        _cloudApp.UserAgent = $"FluffyApp/{InformationalVersion} (Unsupported OS)";
      _cloudApp.ConnectionCompleted += (s, e) =>
      {
        if (e.Error == null) AfterLogin();
      };
      // A hidden form that gives this copy a window to receive the close message.
      new BroadcastReceiver().Show();
      _itemAdder = new DropAdder(_cloudApp);
      _iconHandler = new IconHandler(_cloudApp, _itemAdder);
      _itemAdder.ItemAdded.Subscribe(ItemAdded);
      Application.ApplicationExit += (s, e) =>
      {
        try
        {
          // Disposed on exit so the tray icon does not stay behind. Any error here is ignored.
          _iconHandler.SuperNotifyIcon.Dispose();
        }
        catch { }
      };
      // Time to get going
      _formWindow = new FormWindow();
      _formWindow.SetContent(new FormLogin(_cloudApp));
      Application.Run(_formWindow);
    }

    private class BroadcastReceiver : Form
    {
      public BroadcastReceiver()
      {
        // Starting minimized and hiding once shown keeps the window off screen while its handle
        // still receives messages.
        WindowState = FormWindowState.Minimized;
        Shown += (sender, e) =>
        {
          Visible = false;
        };

        FormClosed += (sender, e) =>
        {
          Application.Exit();
        };
      }

      protected override void WndProc(ref Message m)
      {
        // Any WM_CLOSEFLUFFY message ends the whole application. Other messages are handled as
        // normal.
        if (m.Msg == NativeMethods.WM_CLOSEFLUFFY)
          Application.Exit();

        base.WndProc(ref m);
      }
    }

    public static void NavigateTo(Form form)
    {
      // Each navigation to a FormMain gives it a new MainViewModel built on the shared client and
      // drop adder.
      if (form is FormMain)
        ((FormMain)form).ViewModel = new ViewModels.MainViewModel(_cloudApp, _itemAdder);
      _formWindow.SetContent(form);
    }

    /// <summary>
    /// A new drop is announced when Notifications is on, and its link copied when AutoClipboard
    /// is on: the direct link for files with AutoClipboardEmbed, else the share link.
    /// </summary>
    private static void ItemAdded(CloudAppItem item)
    {
      var isBookmark = item.ItemType == CloudAppItemType.Bookmark;
      if (Settings.Default.Notifications)
        _iconHandler.ShowBalloon(Strings.NotificationTitleDropAdded, string.Format(isBookmark ? Strings.NotificationItemBookmarked : Strings.NotificationItemUploaded, item.Name), ToolTipIcon.Info);
      if (Settings.Default.AutoClipboard)
        Helpers.SetClipboard(Settings.Default.AutoClipboardEmbed && !isBookmark ? item.ContentUrl : item.Url, true);
    }

    /// <summary>
    /// Ends the program as the tray menu's Exit item does. A fatal error dialog calls this again
    /// while it is being closed by it, and that second call does nothing.
    /// </summary>
    public static void Exit()
    {
      if (_exiting)
        return;
      _exiting = true;
      Application.Exit();
    }

    /// <summary>
    /// Set by the first call to Exit and never cleared.
    /// </summary>
    private static bool _exiting;

    public static void Restart()
    {
      // Only starts the new copy. This process keeps running until the new copy's /restart
      // handling closes it.
      var p = new Process();
      p.StartInfo.FileName = Application.ExecutablePath;
      p.StartInfo.Arguments = "/restart";
      p.Start();
    }


    /// <summary>
    /// Returns false only when a custom proxy fails its test. The system proxy and the no-proxy
    /// cases always return true.
    /// </summary>
    public static bool RefreshProxy(string testUrl = "http://my.cl.ly")
    {
      if (Settings.Default.ProxyUseInternetOptions)
      {
        _cloudApp.Proxy = WebRequest.GetSystemWebProxy();
      }
      else if (!Settings.Default.ProxyCustom)
      {
        _cloudApp.Proxy = null;
      }
      else
      {
        _cloudApp.Proxy = new WebProxy(Settings.Default.ProxyUri, Settings.Default.ProxyPort);
        if (Settings.Default.ProxyAuth)
        {
          _cloudApp.Proxy.Credentials = new NetworkCredential(
            Settings.Default.ProxyUsername, Settings.Default.ProxyPassword
            );
        }
        // Test the proxy
        try
        {
          var req = (HttpWebRequest)WebRequest.Create(testUrl);
          req.Proxy = _cloudApp.Proxy;
          // The test request waits at most 5000 ms, or five seconds, before it fails.
          req.Timeout = 5000;
          req.GetResponse().Close();
        }
        catch
        {
          // On failure the custom proxy settings are switched off and saved, so later starts use
          // the system proxy instead of testing the same proxy again.
          Settings.Default.ProxyCustom = false;
          Settings.Default.ProxyAuth = false;
          Settings.Default.Save();
          _cloudApp.Proxy = WebRequest.GetSystemWebProxy();
          _iconHandler?.ShowBalloon(Strings.NotificationTitleWarning, Strings.ErrorProxyFailure, ToolTipIcon.Warning);
          return false;
        }
      }
      return true;
    }

    public static void AfterLogin()
    {
      // Enable automatic checks in Sparkle
      var plistPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"com.melmevio.FluffyApp.plist");
      try
      {
        if (System.IO.File.Exists(plistPath))
        {
          var plistContent = System.IO.File.ReadAllText(plistPath);
          if (!plistContent.Contains("SUEnableAutomaticChecks"))
          {
            // Replace acts on every "</dict>", so "<dict></dict>" becomes
            // "<dict><key>SUEnableAutomaticChecks</key><true /></dict>".
            plistContent = plistContent.Replace("</dict>", @"<key>SUEnableAutomaticChecks</key><true /></dict>");
            System.IO.File.WriteAllText(plistPath, plistContent);
          }
        }
      }
      catch (Exception)
      {
      }

      // Reached even when the plist step fails, because that step's errors are swallowed.
      SparkleDotNET.SUUpdater.SharedUpdater();
      PluginsHandler.Init();
      HotkeysHandler.Init();
    }

    public static void Logout()
    {
      Settings.Default.Username = "";
      Settings.Default.PasswordHash = "";
      Settings.Default.Remember = false;
      // Saved before Restart so the new process finds no stored credentials and shows the login
      // screen with Remember unchecked.
      Settings.Default.Save();
      Restart();
    }
  }
}
