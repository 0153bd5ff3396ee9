/*
 * Runs a tray icon and its context menu for an uploader. The constructor subscribes to the
 * DropAdder's IsUploading, IsBookmarking, UploadingPath and UploadProgress values to show, hide
 * and enable menu items and to switch the icon image. The upload actions stay disabled until
 * CloudApp raises ConnectionCompleted with no error, which calls SetLoggedIn. Upload progress is
 * drawn by joining parts of two icon images on a reused 16x16 bitmap. Other code can use the
 * balloon helpers to show tips and attach one-shot click handlers.
 */
using CloudAppSharp;
using ReactiveUI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reactive.Linq;
using Uploadinator.Properties;
using Dorrenex.SuperNotifyIcon;

namespace Uploadinator
{
    public class IconHandler : UserControl
    {
        #region Variables

        private DropAdder _itemAdder;
        private IconDropHandler _iconDropHandler;
        private FormOptions _formOptions;

        /// <summary>
        /// Reused on every progress redraw and cleared first each time, so no pixels from the
        /// previous frame remain.
        /// </summary>
        private Bitmap _uploadProgressCanvas = new Bitmap(16, 16);
        /// <summary>
        /// Native handle from the last GetHicon call, kept so the next redraw can destroy it after
        /// the new icon replaces it.
        /// </summary>
        private IntPtr _uploadProgressIcon;

        public NotifyIcon NotifyIcon { get; set; }
        public SuperNotifyIcon SuperNotifyIcon { get; set; }

        /// <summary>
        /// Null only until the first SetIconState call, which lets that first call past the guard
        /// even though SuperNotifyIcon.Icon is not yet set.
        /// </summary>
        private IconStates? _iconState;

        #endregion
        
        public IconHandler(CloudApp cloudApp, DropAdder itemAdder)
        {
            // Must run before the subscriptions below, because they read menu item fields that
            // this call creates.
            InitializeComponent();

            _itemAdder = itemAdder;

            NotifyIcon = new NotifyIcon();
            NotifyIcon.Visible = true;

            // ReactiveUI's WhenAnyValue emits the current value as soon as it is subscribed, so
            // these items are hidden right away when no upload is running.
            itemAdder.WhenAnyValue(x => x.IsUploading).Subscribe(x =>
            {
                menuItemUploadIndicator.Visible = menuItemUploadCancel.Visible = menuItemUploadSeparator.Visible = x;
            });

            // The text tracks the file currently uploading; Path.GetFileName returns null for a
            // null path, which leaves "Uploading ...".
            itemAdder.WhenAny(x => x.UploadingPath, (x) => $"Uploading {Path.GetFileName(x.Value)}...").Subscribe(x =>
            {
                menuItemUploadIndicator.Text = x;
            });

            menuItemUploadCancel.Click += (s, e) => { itemAdder.StopUpload(); };


            // Blocks starting a second upload while one runs, and turns the actions back on when
            // it ends.
            itemAdder.WhenAnyValue(x => x.IsUploading).Subscribe(x =>
            {
                menuItemUploadClipboard.Enabled = menuItemUploadFile.Enabled = menuItemAddText.Enabled = !x;
            });

            menuItemUploadFile.Click += (s, e) => { itemAdder.UploadDialog(); };
            menuItemUploadClipboard.Click += (s, e) => { itemAdder.UploadClipboard(); };
            menuItemAddText.Click += (s, e) => { new FormText(_itemAdder).ShowDialog(); };

            // Menu
            menuItemAbout.Click += (s, e) => { new FormOptionsAbout().ShowDialog(); };
            menuItemPlugins.Click += (s, e) => { new FormPlugins().ShowDialog(); };
            menuItemOptions.Click += (sender, e) =>
            {
                // Keeps a single options window, making a new one only when none exists or the old
                // one has been closed and disposed.
                if (_formOptions == null || _formOptions.IsDisposed)
                {
                    _formOptions = new FormOptions();
                    _formOptions.Show();
                }
                else _formOptions.BringToFront();
            };
            menuItemExit.Click += (s, e) => { Application.Exit(); };

            menuItemOptions.Enabled = false;
            menuItemPlugins.Enabled = false;

            // These lines must stay after the IsUploading subscription, whose first emission of
            // false has just enabled these items; they stay disabled until SetLoggedIn.
            menuItemUploadFile.Enabled = false;
            menuItemUploadClipboard.Enabled = false;
            menuItemAddText.Enabled = false;

            NotifyIcon.ContextMenu = contextMenu;

            SuperNotifyIcon = new SuperNotifyIcon();
            SuperNotifyIcon.NotifyIcon = NotifyIcon;
            SuperNotifyIcon.Text = Program.FullName;

            // The first call passes the guard in SetIconState because _iconState is still null.
            SetIconState(IconStates.Idle);

            // Both subscriptions set the icon, so the property that changed last decides the
            // image.
            itemAdder.WhenAnyValue(x => x.IsBookmarking).Subscribe(x => { SetIconState(x ? IconStates.Busy : IconStates.Idle); });
            itemAdder.WhenAnyValue(x => x.IsUploading).Subscribe(x => { SetIconState(x ? IconStates.Empty : IconStates.Idle); });

            // DistinctUntilChanged skips repeated percentages, so each redraw, with its new native
            // icon handle, happens only when the value changes.
            itemAdder.WhenAnyValue(x => x.UploadProgress).DistinctUntilChanged().Subscribe(DrawProgress);

            if (Settings.Default.DropzoneEnabled)
            {
                _iconDropHandler = new IconDropHandler();
                SuperNotifyIcon.InitDrop();
                // The drop handler is set up only after a connection succeeds, and only when the
                // drop zone setting was on at construction time.
                cloudApp.ConnectionCompleted += (s, e) => { if (e.Error == null) _iconDropHandler.Init(itemAdder, this); };
            }

            cloudApp.Connecting += (sender, e) => { SetLoggingIn(); };
            cloudApp.ConnectionCompleted += (sender, e) => { if (e.Error == null) SetLoggedIn(); };
        }
        
        public enum IconStates
        {
            Idle,
            Empty,
            Busy,
            Exclamation
        }
        
        private void SetLoggingIn()
        {
            SetIconState(IconStates.Busy);
        }

        private void SetLoggedIn()
        {
            SetIconState(IconStates.Idle);

            menuItemOptions.Enabled = true;
            menuItemPlugins.Enabled = true;
            menuItemUploadFile.Enabled = true;
            menuItemUploadClipboard.Enabled = true;
            menuItemAddText.Enabled = true;
        }

        private void DrawProgress(int progress)
        {
            // A complete upload shows the busy animation instead of a full bar.
            if (progress == 100)
            {
                SetIconState(IconStates.Busy);

                return;
            }

            try
            {
                using (Graphics g = Graphics.FromImage(_uploadProgressCanvas))
                {
                    g.Clear(Color.Transparent);

                    // Maps progress 0..99 to a split column from 2 to 14: 0 gives 2, 25 gives 5,
                    // 50 gives 8, 99 gives 13.88 rounded to 14.
                    var w = Convert.ToInt32(Math.Round((progress / 100.0) * 12 + 2));
                    GraphicsUnit px = GraphicsUnit.Pixel;

                    using (Icon emptyIcon = new Icon(Resources.NotifyIconEmpty, SystemInformation.SmallIconSize), idleIcon = new Icon(Resources.NotifyIconIdle, SystemInformation.SmallIconSize))
                    using (Bitmap emptyBitmap = emptyIcon.ToBitmap(), idleBitmap = idleIcon.ToBitmap())
                    {
                        // Columns w..15 come from the empty icon, so that part stays unfilled.
                        g.DrawImage(emptyBitmap, new Rectangle(w, 0, 16 - w, 16), w, 0, 16 - w, 16, px);
                        // Columns 0..w-1 come from the idle icon, so the idle image spreads from
                        // the left as progress rises.
                        g.DrawImage(idleBitmap, new Rectangle(0, 0, w, 16), 0, 0, w, 16, px);
                    }

                    // The handle made on the previous redraw is freed once the new icon is shown.
                    IntPtr previousProgressIcon = _uploadProgressIcon;
                    _uploadProgressIcon = _uploadProgressCanvas.GetHicon();
                    SuperNotifyIcon.Icon = Icon.FromHandle(_uploadProgressIcon);
                    NativeMethods.DestroyIconHandle(previousProgressIcon);
                }
            }
            catch
            {
                // If drawing fails for any reason, the icon falls back to the busy animation
                // rather than a stale bar.
                SetIconState(IconStates.Busy);
            }
        }

        /// <summary>
        /// The guard lets a state through only on the first call or once an icon is present; as
        /// async void, callers go on without waiting for the animation to end.
        /// </summary>
        private async void SetIconState(IconStates value)
        {
            if (_iconState == null || (NotifyIcon != null && SuperNotifyIcon.Icon != null))
            {
                _iconState = value;

                // Ends any running busy animation before a new image is set, so a later animation
                // frame cannot overwrite it.
                await SuperNotifyIcon.Animation.End(AnimationType.Normal);

                switch (value)
                {
                    case IconStates.Idle:
                        SuperNotifyIcon.Icon = new Icon(Resources.NotifyIconIdle, SystemInformation.SmallIconSize);
                        break;
                    case IconStates.Empty:
                        SuperNotifyIcon.Icon = new Icon(Resources.NotifyIconEmpty, SystemInformation.SmallIconSize);
                        break;
                    case IconStates.Busy:
                        // Plays the nine busy frames over the idle icon.
                        SuperNotifyIcon.Animation.BeginWithOverlay(new Icon(Resources.NotifyIconIdle, SystemInformation.SmallIconSize), new[]
                        {
                            Resources.NotifyIconBusy0,
                            Resources.NotifyIconBusy1,
                            Resources.NotifyIconBusy2,
                            Resources.NotifyIconBusy3,
                            Resources.NotifyIconBusy4,
                            Resources.NotifyIconBusy5,
                            Resources.NotifyIconBusy6,
                            Resources.NotifyIconBusy7,
                            Resources.NotifyIconBusy8
                        }, 150, 3);
                        break;
                    case IconStates.Exclamation:
                        SuperNotifyIcon.Icon = new Icon(Resources.NotifyIconExclamation, SystemInformation.SmallIconSize);
                        break;
                }
            }
        }

        public void AddBalloonTemporaryClick(EventHandler eventHandler)
        {
            // Both are declared before they are assigned so each lambda can remove itself and the
            // other.
            EventHandler clicked = null, closed = null;

            // Either outcome detaches both handlers: a click runs the callback first, a close does
            // not, so the callback fires at most once, and only for the next balloon.
            clicked = (sender, e) =>
            {
                eventHandler.Invoke(sender, e);

                NotifyIcon.BalloonTipClicked -= clicked;
                NotifyIcon.BalloonTipClosed -= closed;
            };
            closed = (sender, e) => { NotifyIcon.BalloonTipClicked -= clicked; NotifyIcon.BalloonTipClosed -= closed; };

            NotifyIcon.BalloonTipClicked += clicked;
            NotifyIcon.BalloonTipClosed += closed;
        }

        public void ShowBalloon(string tipTitle, string tipText, ToolTipIcon tipIcon)
        {
            // Asks Windows Forms for a 5000 millisecond timeout.
            NotifyIcon.ShowBalloonTip(5000, tipTitle, tipText, tipIcon);
        }

        public void ShowBalloon(string tipTitle, string tipText, ToolTipIcon tipIcon, IconStates iconState)
        {
            // Because SetIconState is async void, the balloon can show before the icon change
            // finishes.
            SetIconState(iconState);

            ShowBalloon(tipTitle, tipText, tipIcon);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the progress icon handle and the
            // canvas bitmap are not released in this method.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private ContextMenu contextMenu;
        private MenuItem menuItemUploadIndicator, menuItemUploadSeparator, menuItemUploadCancel;
        private MenuItem menuItem8;
        private MenuItem menuItemAbout;
        private MenuItem menuItemPlugins;
        private MenuItem menuItemOptions;
        private MenuItem menuItemExit;

        private MenuItem menuItemUploadClipboard;
        private MenuItem menuItemUploadFile;
        private MenuItem menuItemAddText;
        private MenuItem menuItem2;

        #region Windows Form Designer generated code
        /// <summary>
        /// Sets each item's Index to its position in the menu; the constructor then controls
        /// visibility and enabled state at run time.
        /// </summary>
        private void InitializeComponent()
        {
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.menuItemUploadIndicator = new System.Windows.Forms.MenuItem();
            this.menuItemUploadCancel = new System.Windows.Forms.MenuItem();
            this.menuItemUploadSeparator = new System.Windows.Forms.MenuItem();
            this.menuItemAbout = new System.Windows.Forms.MenuItem();
            this.menuItemPlugins = new System.Windows.Forms.MenuItem();
            this.menuItemOptions = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemAddText = new System.Windows.Forms.MenuItem();
            this.menuItemUploadClipboard = new System.Windows.Forms.MenuItem();
            this.menuItemUploadFile = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemUploadIndicator,
            this.menuItemUploadCancel,
            this.menuItemUploadSeparator,
            this.menuItemAbout,
            this.menuItemPlugins,
            this.menuItemOptions,
            this.menuItem2,
            this.menuItemAddText,
            this.menuItemUploadClipboard,
            this.menuItemUploadFile,
            this.menuItem8,
            this.menuItemExit});
            // 
            // menuItemUploadIndicator
            // 
            this.menuItemUploadIndicator.Enabled = false;
            this.menuItemUploadIndicator.Index = 0;
            this.menuItemUploadIndicator.Text = "Uploading...";
            // 
            // menuItemUploadCancel
            // 
            this.menuItemUploadCancel.Index = 1;
            this.menuItemUploadCancel.Text = "Cancel this upload";
            // 
            // menuItemUploadSeparator
            // 
            this.menuItemUploadSeparator.Index = 2;
            this.menuItemUploadSeparator.Text = "-";
            // 
            // menuItemAbout
            // 
            this.menuItemAbout.Index = 3;
            this.menuItemAbout.Text = "About...";
            // 
            // menuItemPlugins
            // 
            this.menuItemPlugins.Index = 4;
            this.menuItemPlugins.Text = "Plugins...";
            // 
            // menuItemOptions
            // 
            this.menuItemOptions.Index = 5;
            this.menuItemOptions.Text = "Options...";
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 6;
            this.menuItem2.Text = "-";
            // 
            // menuItemAddText
            // 
            this.menuItemAddText.Index = 7;
            this.menuItemAddText.Text = "Add text...";
            // 
            // menuItemUploadClipboard
            // 
            this.menuItemUploadClipboard.Index = 8;
            this.menuItemUploadClipboard.Text = "Upload from clipboard";
            // 
            // menuItemUploadFile
            // 
            this.menuItemUploadFile.Index = 9;
            this.menuItemUploadFile.Text = "Upload from file...";
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 10;
            this.menuItem8.Text = "-";
            // 
            // menuItemExit
            // 
            this.menuItemExit.Index = 11;
            this.menuItemExit.Text = "Exit";
            // 
            // IconHandler
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "IconHandler";
            this.Size = new System.Drawing.Size(150, 170);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
