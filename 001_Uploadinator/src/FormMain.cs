/*
 * Shows the view model's items in a list view and ties each button to one of its commands. Nothing
 * is wired until ViewModel is set; the setter runs BindViewModel, which binds the commands, the
 * item collection and the IsRefreshing and SelectedItem values. Selection flows both ways: a list
 * click sets the view model's SelectedItem, and SelectedItem fills the rename box. ShowItems
 * rebuilds the rows and restores the selection by Href, with _showingItems keeping the rebuild's
 * own selection events away from the view model. Rx subscriptions collect in _subscriptions and
 * are disposed with the form.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Forms;
using CloudAppSharp;
using ReactiveUI;
using Uploadinator.ViewModels;

namespace Uploadinator
{
    /// <summary>
    /// The items screen: the account's newest items with their age, and a control for each of
    /// the view model's commands, enabled while the command can run.
    /// </summary>
    public partial class FormMain : Form
    {
        /// <summary>
        /// Null until the property is set; the list's selection handler checks for that.
        /// </summary>
        private MainViewModel _viewModel;
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();
        /// <summary>
        /// True only while ShowItems is clearing and refilling the rows.
        /// </summary>
        private bool _showingItems;

        public FormMain()
        {
            InitializeComponent();
            buttonRefresh.Text = Strings.MenuRefreshRetryNow;
            buttonOpenMyCloudApp.Text = Strings.MenuOpenMyCloudApp;
            buttonUpload.Text = Strings.MenuUploadingFile;
            buttonMore.Text = Strings.MenuRefreshRetry;
            buttonCopyPrimary.Text = Strings.MenuItemCopyPrimary;
            buttonCopyDirect.Text = Strings.MenuItemCopyContent;
            buttonCopyDownload.Text = Strings.MenuItemCopyRedirect;
            buttonMakePublic.Text = Strings.MenuItemMakePublic;
            buttonMakePrivate.Text = Strings.MenuItemMakePrivate;
            buttonRename.Text = Strings.MenuItemRename;
            buttonViewInBrowser.Text = Strings.MenuItemBrowser;
            buttonTrash.Text = Strings.MenuItemDelete;
            Disposed += (sender, e) => _subscriptions.Dispose();
        }

        public MainViewModel ViewModel
        {
            get { return _viewModel; }
            // Each assignment runs BindViewModel against the new value.
            set
            {
                _viewModel = value;
                BindViewModel();
            }
        }

        private void BindViewModel()
        {
            BindCommand(ViewModel.RefreshItemsCommand, buttonRefresh);
            BindCommand(ViewModel.OpenMyCloudAppCommand, buttonOpenMyCloudApp);
            BindCommand(ViewModel.UploadFileCommand, buttonUpload);
            BindCommand(ViewModel.CopySelectedPrimaryLinkCommand, buttonCopyPrimary);
            BindCommand(ViewModel.CopySelectedDirectLinkCommand, buttonCopyDirect);
            BindCommand(ViewModel.CopySelectedDownloadLinkCommand, buttonCopyDownload);
            BindCommand(ViewModel.MakeSelectedPublicCommand, buttonMakePublic);
            BindCommand(ViewModel.MakeSelectedPrivateCommand, buttonMakePrivate);
            BindCommand(ViewModel.RenameSelectedCommand, buttonRename, () => textBoxRename.Text);
            BindCommand(ViewModel.ViewSelectedInBrowserCommand, buttonViewInBrowser);
            BindCommand(ViewModel.TrashSelectedCommand, buttonTrash);

            ViewModel.Items.CollectionChanged += (sender, e) => ShowItems();
            // WhenAnyValue emits the current value on subscribe, so the status label is right from
            // the start.
            _subscriptions.Add(ViewModel.WhenAnyValue(x => x.IsRefreshing).Subscribe(x => ShowStatus()));
            // A null selection empties the rename box.
            _subscriptions.Add(ViewModel.WhenAnyValue(x => x.SelectedItem).Subscribe(x => textBoxRename.Text = x?.Name ?? ""));
            // Initial fill, because CollectionChanged only reports later changes.
            ShowItems();
        }

        /// <summary>
        /// A click runs the command, with the parameter when one is given.
        /// </summary>
        private void BindCommand(ReactiveCommand<object, object> command, Control control, Func<object> parameter = null)
        {
            // The button's enabled state follows CanExecute for as long as the form lives.
            _subscriptions.Add(command.CanExecute.Subscribe(x => control.Enabled = x));
            // The parameter function is read at click time, so Rename gets the box's current text.
            // Subscribing is what starts the command's execution.
            control.Click += (sender, e) => command.Execute(parameter?.Invoke()).Subscribe();
        }

        /// <summary>
        /// Rebuilds the list and selects the item that was selected, by Href, if it is still
        /// there. The rebuild itself doesn't change the view model's selection.
        /// </summary>
        private void ShowItems()
        {
            // Rows are rebuilt as new objects, so the selection is matched by Href, not by
            // reference.
            var selectedHref = ViewModel.SelectedItem?.Href;
            _showingItems = true;
            listViewItems.BeginUpdate();
            listViewItems.Items.Clear();
            foreach (var item in ViewModel.Items)
            {
                var created = item.CreatedAt.ToLocalTime();
                // The local time is described as an age; when Describe gives null, the short date
                // shows instead.
                var row = new ListViewItem(new[] { item.Name, TimeAgo.Describe(created) ?? created.ToShortDateString() }) { Tag = item };
                listViewItems.Items.Add(row);
                // With MultiSelect off, at most one row ends up selected.
                row.Selected = item.Href == selectedHref;
            }
            listViewItems.EndUpdate();
            _showingItems = false;

            var selected = SelectedListItem;
            // The view model is updated only when a row was restored and it is a different object
            // from the current selection, such as a reloaded item with the same Href; with no
            // match, SelectedItem is left as it was.
            if (selected != null && selected != ViewModel.SelectedItem)
                ViewModel.SelectedItem = selected;
            ShowStatus();
        }

        /// <summary>
        /// The tag of the first selected row, or null when none is selected.
        /// </summary>
        private CloudAppItem SelectedListItem => listViewItems.SelectedItems.Cast<ListViewItem>().Select(x => (CloudAppItem)x.Tag).FirstOrDefault();

        private void ShowStatus()
        {
            // Refreshing wins over empty; e.g. refreshing with 0 items shows the retrieving text,
            // not the no-items text.
            labelStatus.Text = ViewModel.IsRefreshing ? Strings.MenuRetrievingItems : ViewModel.Items.Count == 0 ? Strings.MenuNoItems : "";
            // An empty label is hidden so it takes no space at the top.
            labelStatus.Visible = labelStatus.Text != "";
        }

        private void listViewItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_showingItems || ViewModel == null)
                return;
            ViewModel.SelectedItem = SelectedListItem;
        }

        private void buttonMore_Click(object sender, EventArgs e)
        {
            // Called directly rather than through a command, so this button is never disabled.
            ViewModel.GetMoreItems();
        }
    }
}
