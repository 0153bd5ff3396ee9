/*
 * Drives the running tray app through its uploader, tray menu, forms and drop handler, then checks
 * what reached the server by downloading each new item or by counting items through a second
 * client. Each test runs UI work through the fixture's Ui call and takes the resulting item from
 * NextItemAdded before asserting on its name, size or content. xunit builds a new TrayTests for
 * every test, so the constructor signs in before each one. Test files are written under the
 * fixture's root folder by NewFile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CloudAppSharp;
using ReactiveUI;
using Uploadinator;
using Uploadinator.Properties;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A plugin that the app loads from its Plugins folder (the fixture puts this assembly there).
    /// </summary>
    public class TextPlugin : IPlugin
    {
        /// <summary>
        /// The plugins test selects this plugin by this exact name.
        /// </summary>
        public string Name => "Test text";
        /// <summary>
        /// The plugins test expects this text and file name on the uploaded item.
        /// </summary>
        public PluginResult Run() => new PluginResult { Text = "made by a plugin", FileName = "plugin.txt" };
    }

    /// <summary>
    /// Sharing the "App" collection with ExitTests means these tests use one app instance and never
    /// run in parallel with each other.
    /// </summary>
    [Collection("App")]
    public class TrayTests
    {
        private readonly AppFixture _app;

        public TrayTests(AppFixture app)
        {
            _app = app;
            // Signing in here, rather than once, lets each test start signed in whatever an
            // earlier test did.
            _app.SignIn();
        }

        /// <summary>
        /// Downloads the item and decodes it as UTF-8; only used for text items.
        /// </summary>
        private static string Content(CloudAppItem item) => Encoding.UTF8.GetString(AppFixture.Download(item.Url));

        private string NewFile(string name, string content)
        {
            var path = Path.Combine(AppFixture.Root, name);
            // WriteAllText replaces any earlier file of the same name, so a test that runs again
            // starts from fresh content.
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void UploadFromFile_OneAsItIs_SeveralZipped_WithProgressInTheTrayIcon()
        {
            // 3 MiB is 3,145,728 bytes; the test relies on an upload this large reporting progress
            // more than once, which the icon check below needs.
            var path = NewFile("big.bin", new string('x', 3 * 1024 * 1024));
            var icons = new HashSet<Icon>();
            // Records the tray icon at each UploadProgress change; the set keeps only distinct
            // icons, so a count above one means the icon changed while uploading.
            var progress = _app.Ui(() => Program._itemAdder.WhenAnyValue(x => x.UploadProgress).Subscribe(x => icons.Add(Program._iconHandler.SuperNotifyIcon.Icon)));
            var uploadButton = new List<bool>();
            // Collects every CanExecute value; a false among them shows the upload button was
            // disabled during the upload.
            var enabled = _app.Ui(() => _app.Main.ViewModel.UploadFileCommand.CanExecute.Subscribe(uploadButton.Add));
            var single = _app.NextItemAdded(() => _app.Ui(() => Program._itemAdder.UploadFile(path)));
            // Both subscriptions end here so the zip uploads below add nothing to the collected
            // icons and button states.
            progress.Dispose();
            enabled.Dispose();
            Assert.Contains(false, uploadButton);
            Assert.Equal("big.bin", single.Name);
            // A downloaded length equal to 3,145,728 shows the single file went up as it is, not
            // zipped.
            Assert.Equal(3 * 1024 * 1024, AppFixture.Download(single.Url).Length);
            Assert.True(icons.Count > 1, "The tray icon showed " + icons.Count + " icon(s) during the upload.");

            var a = NewFile("a.txt", "first");
            var b = NewFile("b.txt", "second");
            // A file that can't be read stops the zip, and the uploads after it still go.
            using (new FileStream(b, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                Assert.IsType<IOException>(Assert.ThrowsAny<Exception>(() => _app.Ui(() => Program._itemAdder.UploadFiles(new[] { a, b }))).GetBaseException());
            // The adder must not be left busy after the failed zip, or the next UploadFiles would
            // be refused as in the busy test.
            Assert.False(_app.Ui(() => Program._itemAdder.IsUploading));
            var zipped = _app.NextItemAdded(() => _app.Ui(() => Program._itemAdder.UploadFiles(new[] { a, b })));
            // The names are sorted before comparing, so the order of entries in the zip doesn't
            // matter.
            using (var zip = new ZipArchive(new MemoryStream(AppFixture.Download(zipped.Url))))
                Assert.Equal(new[] { "a.txt", "b.txt" }, zip.Entries.Select(x => x.FullName).OrderBy(x => x));
        }

        [Fact]
        public void CancelThisUpload_StopsIt()
        {
            var path = NewFile("cancelled.bin", new string('x', 1024 * 1024));
            // Counts the latest items (up to 100) through a second client, to compare after the
            // cancel.
            var before = AppFixture.OtherClient().GetItems(100).Count;
            var completed = false;
            _app.Ui(() =>
            {
                // completed takes e.Cancelled, so a completion that wasn't cancelled leaves it
                // false and the wait below keeps waiting.
                Program._itemAdder.UploadCompleted += (s, e) => completed = e.Cancelled;
                Program._itemAdder.UploadFile(path);
                // The cancel item is clicked in the same UI call that started the upload, before
                // the upload can finish.
                AppFixture.Field<MenuItem>(Program._iconHandler, "menuItemUploadCancel").PerformClick();
            });
            _app.Wait(() => completed);
            Assert.False(_app.Ui(() => Program._itemAdder.IsUploading));
            // An unchanged count means the cancelled upload left no item on the server.
            Assert.Equal(before, AppFixture.OtherClient().GetItems(100).Count);
        }

        [Theory]
        [InlineData("size", "Upload size exceeded limit.")]
        [InlineData("count", "Daily upload limit exceeded.")]
        [InlineData("locked", "can't be accessed")]
        public void UploadErrors_GiveTheirBalloon(string fault, string message)
        {
            // A name per case keeps the theory's runs from sharing a file.
            var path = NewFile("fault-" + fault + ".txt", "content");
            if (fault == "count") AppFixture.SetAccount(0);
            if (fault == "size") AppFixture.SetAccount(1000, 3);
            // Only the locked case holds the file open exclusively, so the app can't read it; the
            // other cases get null.
            var locked = fault == "locked" ? new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None) : null;
            try
            {
                _app.Ui(() => Program._itemAdder.UploadFile(path));
                _app.TakeBalloon(message);
                // Waiting until the adder is idle keeps the next test from finding it busy.
                _app.Wait(() => !Program._itemAdder.IsUploading);
            }
            finally
            {
                // The lock is released and the account settings reset whatever the outcome.
                locked?.Dispose();
                AppFixture.SetAccount(1000);
            }
        }

        /// <summary>
        /// Mono's clipboard holds no images (a set image reads back as nothing), so the image
        /// half of this job can't run here; text goes from the tray menu's item.
        /// </summary>
        [Fact]
        public void UploadFromClipboard_TextAsTxt()
        {
            var text = _app.NextItemAdded(() => _app.Ui(() =>
            {
                Clipboard.SetText("clipboard text");
                AppFixture.Field<MenuItem>(Program._iconHandler, "menuItemUploadClipboard").PerformClick();
            }));
            // Only the .txt ending is asserted; the rest of the name is left to the app.
            Assert.EndsWith(".txt", text.Name);
            Assert.Equal("clipboard text", Content(text));
        }

        [Fact]
        public void AddText_UploadsTheTextUnderTheGivenName()
        {
            var item = _app.NextItemAdded(() =>
            {
                _app.ClickMenu("menuItemAddText");
                // The menu click opens FormText; OpenForm returns that form so its boxes can be
                // filled.
                var form = _app.OpenForm<FormText>();
                _app.Ui(() =>
                {
                    AppFixture.Find<TextBox>(form, "textBoxText").Text = "typed text";
                    AppFixture.Find<TextBox>(form, "textBoxFileName").Text = "notes.txt";
                    AppFixture.Find<Button>(form, "buttonUpload").PerformClick();
                });
            });
            Assert.Equal("notes.txt", item.Name);
            Assert.Equal("typed text", Content(item));
        }

        [Fact]
        public void RegionCapture_UploadsTheDraggedRectangle_EscapeCancels()
        {
            var item = _app.NextItemAdded(() =>
            {
                _app.Ui(() => Program._itemAdder.UploadRegion());
                var region = _app.OpenForm<FormRegion>();
                _app.Ui(() =>
                {
                    // A drag from (10, 20) to (50, 45) spans 40 by 25 pixels, the size the
                    // downloaded PNG is checked against.
                    AppFixture.Call(region, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 20, 0));
                    AppFixture.Call(region, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 50, 45, 0));
                });
            });
            using (var png = new Bitmap(new MemoryStream(AppFixture.Download(item.Url))))
                Assert.Equal(new Size(40, 25), png.Size);

            // A second capture, this time ended with Escape instead of a drag.
            _app.Ui(() => Program._itemAdder.UploadRegion());
            var cancelled = _app.OpenForm<FormRegion>();
            _app.Ui(() =>
            {
                var message = Message.Create(cancelled.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero);
                // ProcessCmdKey is non-public, so the Escape key is delivered through reflection.
                typeof(FormRegion).GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(cancelled, new object[] { message, Keys.Escape });
            });
            // Cancelling must close the form, clear RegionOpened and start no upload.
            _app.Wait(() => cancelled.IsDisposed && !Program._itemAdder.RegionOpened && !Program._itemAdder.IsUploading);
        }

        [Fact]
        public void DropAdded_IsAnnounced_AndItsLinkCopied()
        {
            // With AutoClipboardEmbed on, the clipboard is expected to hold the item's ContentUrl;
            // with it off, below, the plain Url.
            Settings.Default.AutoClipboardEmbed = true;
            var file = _app.NextItemAdded(() => _app.Ui(() => Program._itemAdder.UploadFile(NewFile("announced.txt", "x"))));
            _app.TakeBalloon(string.Format(Strings.NotificationItemUploaded, "announced.txt"));
            Assert.Equal(file.ContentUrl, _app.Ui(() => Clipboard.GetText()));

            Settings.Default.AutoClipboardEmbed = false;
            var bookmark = _app.NextItemAdded(() => _app.Ui(() => Program._itemAdder.AddBookmark("http://example.com/announced", "Announced link")));
            // The bookmark's balloon names its title, not its URL.
            _app.TakeBalloon(string.Format(Strings.NotificationItemBookmarked, "Announced link"));
            Assert.Equal(bookmark.Url, _app.Ui(() => Clipboard.GetText()));
        }

        /// <summary>
        /// Copy and Link are allowed and Effect starts as None, so the handler must set Effect for
        /// the data to count as accepted.
        /// </summary>
        private static DragEventArgs Drag(IDataObject data) => new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy | DragDropEffects.Link, DragDropEffects.None);

        /// <summary>
        /// Drags the data over the drop zone and drops it, as the tray's drop window does.
        /// </summary>
        private DragDropEffects Drop(object handler, IDataObject data)
        {
            return _app.Ui(() =>
            {
                // Only the DragEnter args are kept: their Effect decides whether the drop happens
                // and is what Drop returns.
                var enter = Drag(data);
                AppFixture.Call(handler, "SuperNotifyIcon_DragEnter", Program._iconHandler.SuperNotifyIcon, enter);
                AppFixture.Call(handler, "SuperNotifyIcon_DragOver", Program._iconHandler.SuperNotifyIcon, Drag(data));
                // Refused data never gets a DragDrop, so no item is made for it.
                if (enter.Effect != DragDropEffects.None)
                    AppFixture.Call(handler, "SuperNotifyIcon_DragDrop", Program._iconHandler.SuperNotifyIcon, Drag(data));
                return enter.Effect;
            });
        }

        [Fact]
        public void DropZone_UploadsFilesAndFolders_BookmarksUrls_RefusesOtherText()
        {
            // A new IconDropHandler is built on the UI thread and wired to the program's adder and
            // icon handler.
            var handler = _app.Ui(() =>
            {
                var h = new IconDropHandler();
                h.Init(Program._itemAdder, Program._iconHandler);
                return h;
            });

            var file = _app.NextItemAdded(() => Drop(handler, new DataObject(DataFormats.FileDrop, new[] { NewFile("dropped.txt", "dropped") })));
            Assert.Equal("dropped.txt", file.Name);

            var folder = Path.Combine(AppFixture.Root, "droppedfolder");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "inside.txt"), "inside");
            // A dropped folder is uploaded as a zip whose entry paths start with the folder's
            // name.
            var zipped = _app.NextItemAdded(() => Drop(handler, new DataObject(DataFormats.FileDrop, new[] { folder })));
            using (var zip = new ZipArchive(new MemoryStream(AppFixture.Download(zipped.Url))))
                Assert.Equal("droppedfolder/inside.txt", zip.Entries.Single().FullName);

            // The surrounding spaces are trimmed and the https scheme kept.
            var withScheme = _app.NextItemAdded(() => Drop(handler, new DataObject(DataFormats.Text, " https://example.com/page ")));
            Assert.Equal("https://example.com/page", withScheme.Name);
            var withoutScheme = _app.NextItemAdded(() => Drop(handler, new DataObject(DataFormats.Text, "example.org")));
            Assert.Equal("http://example.org", withoutScheme.Name);

            // Both texts are refused at DragEnter, so Drop returns None and nothing is uploaded.
            Assert.Equal(DragDropEffects.None, Drop(handler, new DataObject(DataFormats.Text, "localhost")));
            Assert.Equal(DragDropEffects.None, Drop(handler, new DataObject(DataFormats.Text, "just some words")));
        }

        [Fact]
        public void AdderRules_RefusesWhileBusy_AndSanitisesStreamNames()
        {
            var first = NewFile("busy-first.txt", "first");
            var item = _app.NextItemAdded(() => _app.Ui(() =>
            {
                // All three requests are made in one UI call while the first upload is running;
                // only the first is expected to go through.
                Program._itemAdder.UploadFile(first);
                Program._itemAdder.UploadFile(NewFile("busy-second.txt", "second"));
                Program._itemAdder.AddBookmark("http://example.com/refused");
            }));
            Assert.Equal("busy-first.txt", item.Name);
            // The pause gives the refused requests time to appear on the server if they had been
            // sent, so their absence means something.
            System.Threading.Thread.Sleep(500);
            Assert.DoesNotContain(AppFixture.OtherClient().GetItems(10), x => x.Name == "busy-second.txt" || x.Name == "http://example.com/refused");

            // The name "re/port\0.txt" loses its slash and null character and becomes
            // "report.txt".
            var streamed = _app.NextItemAdded(() => _app.Ui(() => Program._itemAdder.UploadStream(new MemoryStream(Encoding.UTF8.GetBytes("streamed")), "re/port\0.txt")));
            Assert.Equal("report.txt", streamed.Name);
            Assert.Equal("streamed", Content(streamed));
        }

        [Fact]
        public void AboutAndPlugins_FromTheTrayMenu()
        {
            _app.ClickMenu("menuItemAbout");
            var about = _app.OpenForm<FormOptionsAbout>();
            _app.Ui(() =>
            {
                var support = AppFixture.Find<LinkLabel>(about, "linkLabelSupport");
                // OnLinkClicked is protected, so the fixture calls it directly with the label's
                // first link.
                AppFixture.Call(support, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(support.Links[0]));
                about.Close();
            });
            _app.Wait(() => AppFixture.BrowserUrls().Contains("http://app-site.example/help"));

            var item = _app.NextItemAdded(() =>
            {
                _app.ClickMenu("menuItemPlugins");
                var plugins = _app.OpenForm<FormPlugins>();
                _app.Ui(() =>
                {
                    // Selects the list entry at the index of the plugin named "Test text" in
                    // PluginsHandler.Plugins.
                    AppFixture.Find<ListBox>(plugins, "listBoxPlugins").SelectedIndex = PluginsHandler.Plugins.FindIndex(x => x.Name == "Test text");
                    AppFixture.Find<Button>(plugins, "buttonRun").PerformClick();
                });
            });
            Assert.Equal("plugin.txt", item.Name);
            Assert.Equal("made by a plugin", Content(item));
        }

        [Fact]
        public void Updater_StartsAfterSignIn_AndChecksTheAppcast()
        {
            // After sign-in the updater is expected to announce a newer version and then write
            // both check keys to its plist.
            _app.TakeMessage("Version 9.9.9 is available");
            var plist = File.ReadAllText(AppFixture.UpdaterPlist);
            Assert.Contains("<key>SUEnableAutomaticChecks</key>", plist);
            Assert.Contains("<key>SULastCheckTime</key>", plist);
        }
    }
}
