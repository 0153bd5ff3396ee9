/*
 * Drives the signed-in main window against the live service. A second client adds, renames and
 * deletes items, and the test waits until the window agrees. Shown reads the view model's Items,
 * Listed reads the ListView rows through the item in each row's Tag, and OnService asks the
 * service directly, so every step can compare what the window holds with what the service has. All
 * reads of window state go through the fixture's UI-thread call. The constructor signs in before
 * each test.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CloudAppSharp;
using Newtonsoft.Json;
using Uploadinator;
using Xunit;

namespace Tests
{
    [Collection("App")]
    public class MainWindowTests
    {
        private readonly AppFixture _app;
        private readonly FormMain _main;

        public MainWindowTests(AppFixture app)
        {
            _app = app;
            _main = app.SignIn();
        }

        private string[] Shown() => _app.Ui(() => _main.ViewModel.Items.Select(x => x.Href).ToArray());
        private string[] Listed() => _app.Ui(() => AppFixture.Find<ListView>(_main, "listViewItems").Items.Cast<ListViewItem>().Select(x => ((CloudAppItem)x.Tag).Href).ToArray());
        /// <summary>
        /// A separate client returns the newest count items, in the service's own order.
        /// </summary>
        private static string[] OnService(int count) => AppFixture.OtherClient().GetItems(count).Select(x => x.Href).ToArray();

        /// <summary>
        /// Any parameter is typed into the rename box before the click, as the Rename button takes
        /// its new name from there.
        /// </summary>
        private void Click(string button, Func<string> parameter = null) => _app.Ui(() =>
        {
            if (parameter != null) AppFixture.Find<TextBox>(_main, "textBoxRename").Text = parameter();
            AppFixture.Find<Button>(_main, button).PerformClick();
        });

        private CloudAppItem Select(string href)
        {
            _app.Ui(() =>
            {
                foreach (ListViewItem row in AppFixture.Find<ListView>(_main, "listViewItems").Items)
                    row.Selected = ((CloudAppItem)row.Tag).Href == href;
            });
            // The view model's SelectedItem follows the row selection later, so the test waits for
            // it before reading it.
            _app.Wait(() => _main.ViewModel.SelectedItem?.Href == href);
            return _app.Ui(() => _main.ViewModel.SelectedItem);
        }

        [Fact]
        public void Items_NewestFiveAtFirst_MoreOnDemand_AndMyCloudAppOpens()
        {
            var other = AppFixture.OtherClient();
            CloudAppItem last = null;
            for (var i = 0; i < 7; i++)
                last = other.AddBookmark("http://example.com/" + i, "Seed " + i);
            // Items made elsewhere arrive live; waiting for the last one ensures all seven are
            // held before the refresh.
            _app.Wait(() => Shown().Contains(last.Href));

            Click("buttonRefresh");
            // A refresh replaces what was gathered live with a first page of five.
            _app.Wait(() => Shown().Length == 5 && !_main.ViewModel.IsRefreshing);
            Assert.Equal(OnService(5), Shown());
            Assert.Equal(Shown(), Listed());

            // A refresh whose fetch fails (the service refuses while the account is gone) keeps
            // the list.
            System.IO.File.WriteAllText(System.IO.Path.Combine(AppFixture.DataFolder, "accounts.txt"), "");
            try
            {
                _app.Ui(() => _main.ViewModel.RefreshItems());
                _app.Wait(() => !_main.ViewModel.IsRefreshing);
            }
            finally
            {
                // The account is put back in finally, so later steps and tests can still use it
                // even if the refresh threw.
                AppFixture.SetAccount(1000);
            }
            Assert.Equal(OnService(5), Shown());

            // A full last page: the next page is appended.
            _app.Ui(() => AppFixture.Find<Button>(_main, "buttonMore").PerformClick());
            // Five held plus a full next page of five gives ten, which must match the service's
            // newest ten.
            _app.Wait(() => Shown().Length == 10 && !_main.ViewModel.IsRefreshing);
            Assert.Equal(OnService(10), Shown());

            Click("buttonOpenMyCloudApp");
            _app.Wait(() => AppFixture.BrowserUrls().Contains("http://my.cl.ly"));

            // Upload a file: the file dialog, whose cancel uploads nothing.
            Click("buttonUpload");
            var dialog = _app.WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Text == "Select file(s) to upload..."));
            _app.Ui(() => dialog.Close());
            // The upload button is enabled again only once the cancelled dialog has been dealt
            // with.
            _app.Wait(() => !Application.OpenForms.Cast<Form>().Contains(dialog) && AppFixture.Find<Button>(_main, "buttonUpload").Enabled);
            // IsUploading is still false, so the cancel started no upload.
            Assert.False(Program._itemAdder.IsUploading);
        }

        [Fact]
        public void MoreItems_AfterALiveCreate_ContinuesAfterTheLastItemHeld()
        {
            var other = AppFixture.OtherClient();
            CloudAppItem last = null;
            for (var i = 0; i < 12; i++)
                last = other.AddBookmark("http://example.com/page" + i, "Page " + i);
            _app.Wait(() => Shown().Contains(last.Href));
            Click("buttonRefresh");
            _app.Wait(() => Shown().Length == 5 && !_main.ViewModel.IsRefreshing);

            // Two items made elsewhere arrive live: 7 held, the last page partly.
            other.AddBookmark("http://example.com/live1", "Live 1");
            other.AddBookmark("http://example.com/live2", "Live 2");
            _app.Wait(() => Shown().Length == 7);

            // The service then holds 14 items, and 7 are held: live2, live1 and Page 11 down to
            // Page 7. More items has to continue after Page 7, adding Page 6 down to Page 2 for
            // 12, which are exactly the service's newest 12.
            _app.Ui(() => _main.ViewModel.GetMoreItems());
            _app.Wait(() => Shown().Length == 12 && !_main.ViewModel.IsRefreshing);
            Assert.Equal(OnService(12), Shown());
        }

        [Fact]
        public void SelectedItem_CopiesItsLinks_ChangesPrivacy_Renames_OpensAndTrashes()
        {
            var file = System.IO.Path.Combine(AppFixture.Root, "actions.txt");
            System.IO.File.WriteAllText(file, "item actions");
            // NextItemAdded runs the upload and returns the item the adder reports, so the test
            // has the service's record of it.
            var uploaded = _app.NextItemAdded(() => _app.Ui(() => Program._itemAdder.UploadFile(file)));
            _app.Wait(() => Shown().Contains(uploaded.Href));
            var item = Select(uploaded.Href);

            Click("buttonCopyPrimary");
            // Each copy button puts a different link of the item on the clipboard, and each is
            // checked in turn.
            _app.Wait(() => Clipboard.GetText() == item.Url);
            Click("buttonCopyDirect");
            _app.Wait(() => Clipboard.GetText() == item.ContentUrl);
            Click("buttonCopyDownload");
            _app.Wait(() => Clipboard.GetText() == item.DownloadUrl);

            // A new upload is public, so Make public starts disabled.
            Assert.False(_app.Ui(() => AppFixture.Find<Button>(_main, "buttonMakePublic").Enabled));
            // The row is unselected while the call runs; the item's entry is still replaced.
            _app.Ui(() =>
            {
                // SetSelectedItemPrivacy is private and is invoked through AppFixture.Call; the
                // selection is cleared in the same UI call, before the reply can arrive.
                AppFixture.Call(_main.ViewModel, "SetSelectedItemPrivacy", true);
                AppFixture.Find<ListView>(_main, "listViewItems").SelectedItems.Clear();
            });
            _app.Wait(() => _main.ViewModel.SelectedItem?.Private == true && _main.ViewModel.Items.Single(x => x.Href == item.Href).Private);
            _app.TakeBalloon(string.Format(Strings.NotificationItemMadePrivate, "actions.txt"));
            // The change is confirmed on the service through another client, not only in the
            // window.
            Assert.True(AppFixture.OtherClient().GetItems(50).Single(x => x.Href == item.Href).Private);
            // After the change, only Make public is enabled.
            _app.Wait(() => AppFixture.Find<Button>(_main, "buttonMakePublic").Enabled && !AppFixture.Find<Button>(_main, "buttonMakePrivate").Enabled);

            Click("buttonRename", () => "renamed.txt");
            _app.Wait(() => _main.ViewModel.Items.Any(x => x.Href == item.Href && x.Name == "renamed.txt"));

            Click("buttonViewInBrowser");
            _app.Wait(() => AppFixture.BrowserUrls().Contains(item.Url));

            // The removal from the list moves the selection to another item; the trashed one goes.
            var other = AppFixture.OtherClient().AddBookmark("http://example.com/kept", "Kept").Href;
            _app.Wait(() => Shown().Contains(other));
            // The handler removes itself on its first CollectionChanged, so only the trash's
            // removal moves the selection to the kept item.
            System.Collections.Specialized.NotifyCollectionChangedEventHandler moved = null;
            moved = (s, e) =>
            {
                _main.ViewModel.Items.CollectionChanged -= moved;
                _main.ViewModel.SelectedItem = _main.ViewModel.Items.First(x => x.Href == other);
            };
            _app.Ui(() => _main.ViewModel.Items.CollectionChanged += moved);
            Click("buttonTrash");
            _app.Wait(() => !Shown().Contains(item.Href));
            _app.Wait(() => !OnService(50).Contains(item.Href), direct: true);
            Assert.Contains(other, OnService(50));
        }

        [Fact]
        public void LiveEvents_CreateUpdateTrashAndDelete_FollowTheAccount()
        {
            var other = AppFixture.OtherClient();
            var created = other.AddBookmark("http://example.com/live", "Made elsewhere");
            // A new item made elsewhere shows up at the top of the list.
            _app.Wait(() => Shown().FirstOrDefault() == created.Href);

            other.RenameItem(created, "Renamed elsewhere");
            _app.Wait(() => _main.ViewModel.Items.First().Name == "Renamed elsewhere");

            // An update that carries DeletedAt (a trash) takes the item out.
            other.DeleteItem(created);
            _app.Wait(() => !Shown().Contains(created.Href));

            // A delete takes it out too, and a list left under one page is loaded again (the
            // service, which never deleted it, gives it back).
            var deleted = other.AddBookmark("http://example.com/gone", "Deleted elsewhere");
            _app.Wait(() => Shown().Contains(deleted.Href));
            var removed = new System.Collections.Generic.List<string>();
            _app.Ui(() =>
            {
                while (_main.ViewModel.Items.Count > 5) _main.ViewModel.Items.RemoveAt(5);
                // The handler records every href taken out, so the delete's own removal can be
                // told apart from the reload.
                _main.ViewModel.Items.CollectionChanged += (s, e) => removed.AddRange(e.OldItems?.Cast<CloudAppItem>().Select(x => x.Href) ?? new string[0]);
            });
            // The delete event is published straight to the account's items channel, so the
            // service itself still has the item.
            CloudAppSharp.SocketService.Publish(AppFixture.CloudApp.AccountDetails.Socket.Channels.items, "delete", JsonConvert.SerializeObject(deleted));
            // After the removal the reload brings the list back to five, and the service's newest
            // five include the item again.
            _app.Wait(() => removed.Contains(deleted.Href) && Shown().Length == 5 && !_main.ViewModel.IsRefreshing);
            Assert.Equal(OnService(5), Shown());
        }

        [Fact]
        public void ItemGoneFromTheService_ShowsTheItemDeletedBalloon()
        {
            var other = AppFixture.OtherClient();
            var gone = other.AddBookmark("http://example.com/vanishing", "Vanishing");
            _app.Wait(() => Shown().Contains(gone.Href));
            Select(gone.Href);
            other.DeleteItem(gone);
            _app.Wait(() => !Shown().Contains(gone.Href));

            // Nothing was changed, so no privacy balloon follows the warning.
            Click("buttonMakePrivate");
            // Acting on an item the service no longer has gives the item-deleted warning.
            _app.TakeBalloon(Strings.ErrorItemDeleted);
            // A short pause gives any further balloon time to appear before checking that none
            // names the item.
            System.Threading.Thread.Sleep(500);
            Assert.DoesNotContain(_app.Balloons, x => x.Contains("Vanishing"));
        }
    }
}
