/*
 * Keeps the list of a CloudApp account's items that the main window binds to, and offers each user
 * action on it as a reactive command. The constructor wires each command to a handler and to a
 * can-execute stream built from SelectedItem, IsRefreshing or the uploader's IsUploading, then
 * loads the first page. Items are kept in pages of five: RefreshItems replaces the list,
 * GetMoreItems appends the next page, and a Pusher channel edits the list live as items are
 * created, updated or deleted. Item actions run on a worker task through RunAsyncItemAction, which
 * turns handled or not-found errors into a default result.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Collections.Generic;

// Dependencies
using Pusher;
using CloudAppSharp;
using Newtonsoft.Json;
using SparkleDotNET;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;
using Dorrenex.SuperNotifyIcon;

// Internal stuff
using Uploadinator.Properties;

namespace Uploadinator.ViewModels
{
    public class MainViewModel : ReactiveObject
    {
        public MainViewModel(CloudApp cloudApp, DropAdder itemAdder)
        {
            _cloudApp = cloudApp;
            _itemAdder = itemAdder;

            // InitStreaming is async void, so the constructor carries on while the socket
            // connects, and live events can arrive before or during the first load.
            InitStreaming();

            // IsUploading mirrors the adder's own flag, so the view can show upload state without
            // knowing about DropAdder.
            _IsUploading = this.WhenAnyValue(x => x._itemAdder.IsUploading)
                .ToProperty(this, x => x.IsUploading);

            // Each command only passes its parameter through; the work sits in the Subscribe
            // handler, which runs on every execution.
            OpenMyCloudAppCommand = ReactiveCommand.Create<object, object>(p => p);
            OpenMyCloudAppCommand.Subscribe(_ => OpenWebsite.MyCloudApp());

            // Refreshing is disabled while a fetch is in flight, matching the guard inside
            // RefreshItems and GetMoreItems.
            var refreshItemsCommandCanExecute = this.WhenAny(x => x.IsRefreshing, x => !x.Value);
            RefreshItemsCommand = ReactiveCommand.Create<object, object>(p => p, refreshItemsCommandCanExecute);
            RefreshItemsCommand.Subscribe(_ => RefreshItems());

            var uploadCommandCanExecute = this.WhenAny(x => x._itemAdder.IsUploading, x => !x.Value);
            UploadFileCommand = ReactiveCommand.Create<object, object>(p => p, uploadCommandCanExecute);
            UploadFileCommand.Subscribe(_ => _itemAdder.UploadDialog());

            var itemActionsCanExecute = this.WhenAny(x => x.SelectedItem, x => x.Value != null);
            // Bookmarks are excluded from direct and download link copying, while the primary link
            // works for every item type.
            var nonComplexItemActionsCanExecute = this.WhenAny(x => x.SelectedItem, x => x.Value != null && x.Value.ItemType != CloudAppItemType.Bookmark);

            CopySelectedPrimaryLinkCommand = ReactiveCommand.Create<object, object>(p => p, itemActionsCanExecute);
            CopySelectedPrimaryLinkCommand.Subscribe(_ => Helpers.SetClipboard(SelectedItem.Url, true));

            CopySelectedDirectLinkCommand = ReactiveCommand.Create<object, object>(p => p, nonComplexItemActionsCanExecute);
            CopySelectedDirectLinkCommand.Subscribe(_ => Helpers.SetClipboard(SelectedItem.ContentUrl, true));

            CopySelectedDownloadLinkCommand = ReactiveCommand.Create<object, object>(p => p, nonComplexItemActionsCanExecute);
            CopySelectedDownloadLinkCommand.Subscribe(_ => Helpers.SetClipboard(SelectedItem.DownloadUrl, true));

            // Exactly one of the two privacy commands is enabled for a selected item, chosen by
            // its current Private flag; with no selection both are off.
            var canBePublic = this.WhenAny(x => x.SelectedItem, x => x.Value != null && x.Value.Private);
            var canBePrivate = this.WhenAny(x => x.SelectedItem, x => x.Value != null && !x.Value.Private);

            MakeSelectedPublicCommand = ReactiveCommand.Create<object, object>(p => p, canBePublic);
            MakeSelectedPublicCommand.Subscribe(_ => SetSelectedItemPrivacy(false));

            MakeSelectedPrivateCommand = ReactiveCommand.Create<object, object>(p => p, canBePrivate);
            MakeSelectedPrivateCommand.Subscribe(_ => SetSelectedItemPrivacy(true));

            RenameSelectedCommand = ReactiveCommand.Create<object, object>(p => p, itemActionsCanExecute);
            // The command parameter is cast to string as the new name, so the view must pass text
            // here; any other type throws InvalidCastException.
            RenameSelectedCommand.Subscribe(newName => RenameSelectedItem((string)newName));

            ViewSelectedInBrowserCommand = ReactiveCommand.Create<object, object>(p => p, itemActionsCanExecute);
            ViewSelectedInBrowserCommand.Subscribe(_ => OpenWebsite.Url(SelectedItem.Url));

            TrashSelectedCommand = ReactiveCommand.Create<object, object>(p => p, itemActionsCanExecute);
            TrashSelectedCommand.Subscribe(_ => TrashSelectedItem());

            RefreshItems();
        }

        /// <summary>
        /// Shared busy flag for RefreshItems and GetMoreItems; they test the field directly but set
        /// the property, so the view and the refresh command see the change.
        /// </summary>
        bool _isRefreshing;
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { this.RaiseAndSetIfChanged(ref _isRefreshing, value); }
        }

        ObservableAsPropertyHelper<bool> _IsUploading;
        public bool IsUploading
        { get { return _IsUploading.Value; } }

        /// <summary>
        /// Mutated in place by every loader and by live events, so the bound collection instance
        /// stays the same.
        /// </summary>
        DynamicData.Binding.ObservableCollectionExtended<CloudAppItem> _items = new DynamicData.Binding.ObservableCollectionExtended<CloudAppItem>();
        public DynamicData.Binding.ObservableCollectionExtended<CloudAppItem> Items
        {
            get { return _items; }
            private set { this.RaiseAndSetIfChanged(ref _items, value); }
        }

        CloudAppItem _selectedItem;
        public CloudAppItem SelectedItem
        {
            get { return _selectedItem; }
            set { this.RaiseAndSetIfChanged(ref _selectedItem, value); }
        }

        public ReactiveCommand<object, object> OpenMyCloudAppCommand { get; private set; }
        public ReactiveCommand<object, object> RefreshItemsCommand { get; private set; }
        public ReactiveCommand<object, object> UploadFileCommand { get; private set; }
        public ReactiveCommand<object, object> CopySelectedPrimaryLinkCommand { get; private set; }
        public ReactiveCommand<object, object> CopySelectedDirectLinkCommand { get; private set; }
        public ReactiveCommand<object, object> CopySelectedDownloadLinkCommand { get; private set; }
        public ReactiveCommand<object, object> MakeSelectedPublicCommand { get; private set; }
        public ReactiveCommand<object, object> MakeSelectedPrivateCommand { get; private set; }
        public ReactiveCommand<object, object> RenameSelectedCommand { get; private set; }
        public ReactiveCommand<object, object> ViewSelectedInBrowserCommand { get; private set; }
        public ReactiveCommand<object, object> TrashSelectedCommand { get; private set; }

        CloudApp _cloudApp;
        DropAdder _itemAdder;

        /// <summary>
        /// Replaces the list with the first page of five items fetched on a worker thread. It
        /// returns at once when disconnected or while a refresh or page load runs, so overlapping
        /// calls, such as one from a live delete, are dropped rather than queued.
        /// </summary>
        public async void RefreshItems()
        {
            if (!_cloudApp.IsConnected || _isRefreshing)
            { return; }

            IsRefreshing = true;

            List<CloudAppItem> newItems = null;

            try { newItems = new List<CloudAppItem>(await Task.Factory.StartNew(() => _cloudApp.GetItems(5))); }
            catch { }

            // A failed fetch is swallowed and leaves newItems null, so the list is kept as it is.
            if (newItems != null)
            {
                // Clear and AddRange reuse the bound collection, so the view receives change
                // events for the new contents.
                this._items.Clear();
                this._items.AddRange(newItems);
            }

            IsRefreshing = false;
        }

        /// <summary>
        /// Appends the next page of five. Live creates and deletes can leave the count off a page
        /// boundary, so the current page is worked out from the count.
        /// </summary>
        public async void GetMoreItems()
        {
            if (!_cloudApp.IsConnected || _isRefreshing) { return; }
            IsRefreshing = true;
            
            List<CloudAppItem> newItems = new List<CloudAppItem>();

            // Example: 10 items give 2.0, a whole number, so page 3 is fetched as is. 7 items give
            // 1.4, rounded up to page 2, so pages 2 and 3 are fetched together and only items
            // after the one matching the list's last Href are appended.
            var itemCount = _items.Count / 5.0;
            int currentPage = (int)Math.Ceiling(itemCount);
            if (itemCount % 1 == 0)
            {
                try { this._items.AddRange(await Task.Factory.StartNew(() => this._cloudApp.GetItems(5, currentPage + 1))); }
                catch { }
            }
            else
            {
                try
                {
                    newItems.AddRange(await Task.Factory.StartNew(() => this._cloudApp.GetItems(5, currentPage)));
                    newItems.AddRange(await Task.Factory.StartNew(() => this._cloudApp.GetItems(5, currentPage + 1)));

                    // This branch is reached only with a non-empty list, since zero items give a
                    // whole 0.0, so Last() has an item. If that item is not among the fetched
                    // ones, FindIndex gives -1, count becomes the whole fetched count and
                    // appending starts from the first fetched item.
                    var lastItemIndex = newItems.FindIndex(x => x.Href == this._items.Last().Href);
                    var count = newItems.Count - lastItemIndex - 1;

                    // At most five items are added, keeping each load to one page.
                    if (count > 0) { this._items.AddRange(newItems.GetRange(lastItemIndex + 1, Math.Min(5, count))); }
                }
                catch { }
            }

            IsRefreshing = false;
        }

        /// <summary>
        /// Connects to the account's Pusher socket with an authenticator built on the CloudApp
        /// session cookies, subscribes to the items channel, and applies each create, update or
        /// delete event to the list.
        /// </summary>
        private async void InitStreaming()
        {
            var pusherDetails = _cloudApp.AccountDetails.Socket;

            var options = new Pusher.Options
            {
                Authenticator = new PusherAuthenticator(pusherDetails, _cloudApp.CookieContainer)
            };

            var pusher = new Pusher.Pusher(new Pusher.Connections.Net.WebsocketConnectionFactory(), pusherDetails.ApiKey, options);
            await pusher.ConnectAsync();

            var channel = await pusher.SubscribeToChannelAsync(pusherDetails.Channels.items);

            channel.EventEmitted += (s, e) =>
            {
                // Events are scheduled onto the main thread before the bound collection is
                // touched; other event names are ignored.
                System.Reactive.Concurrency.Scheduler.Schedule(RxApp.MainThreadScheduler, () =>
                {
                    if (new[] { "create", "update", "delete" }.Contains(e.EventName))
                    {
                        CloudAppItem item = JsonConvert.DeserializeObject<CloudAppItem>(e.Data);
                        // Matching is by Href, since the deserialized item is a new object and
                        // never the same reference as a list entry.
                        var inList = _items.Where(x => x.Href == item.Href).FirstOrDefault();

                        switch (e.EventName)
                        {
                            case "create":
                                // New items go to the top of the list.
                                _items.Insert(0, item);
                                break;
                            case "update":
                                if (inList != null)
                                {
                                    // An update carrying DeletedAt means the item was trashed, so
                                    // it leaves the list; otherwise the entry is replaced in
                                    // place.
                                    if (item.DeletedAt == null) { _items[_items.IndexOf(inList)] = item; }
                                    else { _items.Remove(inList); }
                                }
                                break;
                            case "delete":
                                if (inList != null)
                                {
                                    _items.Remove(inList);
                                    // When fewer than five remain, a refresh refills the first
                                    // page; it does nothing if a load is already running.
                                    if (_items.Count < 5)
                                    { RefreshItems(); }
                                }
                                break;
                        }
                    }
                });
            };
        }

        /// <summary>
        /// Sends the privacy change for the item selected at call time, then swaps the returned
        /// item into the list and the selection.
        /// </summary>
        private async void SetSelectedItemPrivacy(bool setPrivate)
        {
            var selected = SelectedItem;
            CloudAppItem item = await RunAsyncItemAction(() => this._cloudApp.SetPrivacy(selected, setPrivate));
            
            // A null result means RunAsyncItemAction absorbed a failure, and the method stops with
            // no clipboard copy or notification.
            if (item != null)
            {
                // The entry is found by Href, since a live update or a change of selection may
                // have happened while the call ran.
                var index = Items.IndexOf(Items.FirstOrDefault(x => x.Href == item.Href));
                if (index >= 0) { Items[index] = item; }
                SelectedItem = item;
            }
            else { return; }

            if (Settings.Default.AutoClipboard)
            { Helpers.SetClipboard(SelectedItem.Url, true); }
            // The message is chosen from the returned item's Private flag, so it reports the state
            // the server sent back.
            if (Settings.Default.Notifications)
            { Program._iconHandler.ShowBalloon(Strings.NotificationTitleDropPrivacyUpdated, string.Format(SelectedItem.Private ? Strings.NotificationItemMadePrivate : Strings.NotificationItemMadePublic, SelectedItem.Name), ToolTipIcon.Info); }
        }

        /// <summary>
        /// The item leaves the list before the delete call runs, so the view updates at once; the
        /// later live delete event then finds no match and changes nothing.
        /// </summary>
        private async void TrashSelectedItem()
        {
            var item = SelectedItem;
            Items.Remove(item);
            await RunAsyncItemAction(() => _cloudApp.DeleteItem(item));
        }

        private async void RenameSelectedItem(string newName)
        {
            // SelectedItem is read on the worker thread when the action runs, not when the command
            // fired; the list entry is left as is until a live update replaces it.
            await RunAsyncItemAction(() => _cloudApp.RenameItem(SelectedItem, newName));
        }

        /// <summary>
        /// Lets void actions share the error handling by returning Unit and discarding it.
        /// </summary>
        private async static Task RunAsyncItemAction(Action action) => await RunAsyncItemAction(() => { action(); return Unit.Default; });

        /// <summary>
        /// Runs an item action on a worker task. Errors that ErrorHandling.TryHandleException
        /// reports as handled, and HTTP 404 replies after an item-deleted warning balloon, give
        /// default(T), which is null for items; any other error is rethrown to the caller.
        /// </summary>
        private async static Task<T> RunAsyncItemAction<T>(Func<T> action)
        {
            try { return await Task.Factory.StartNew(() => action()); }
            catch (Exception ex)
            {
                if (ErrorHandling.TryHandleException(ex, false)) { return default(T); }

                if (ex is WebException)
                {
                    // Response is null when no HTTP reply came, such as on a connection failure,
                    // so the null check guards the status test.
                    var res = (HttpWebResponse)((WebException)ex).Response;
                    if (res != null && res.StatusCode == HttpStatusCode.NotFound)
                    {
                        Program._iconHandler.ShowBalloon(Strings.NotificationTitleWarning, Strings.ErrorItemDeleted, ToolTipIcon.Warning);
                        return default(T);
                    }
                }

                throw ex;
            }
        }
    }
}
