// Stand-in for the Dorrenex.SuperNotifyIcon tray-icon library: a wrapper of a NotifyIcon with a
// frame animation drawn over the icon on a timer, and a small drop-target window for the tray.
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Dorrenex.SuperNotifyIcon
{
    public enum AnimationType
    {
        Normal
    }

    public class SuperNotifyIcon : IDisposable
    {
        private Form _dropWindow;

        public SuperNotifyIcon()
        {
            Animation = new NotifyIconAnimation(this);
        }

        public NotifyIcon NotifyIcon { get; set; }
        public NotifyIconAnimation Animation { get; }

        public Icon Icon
        {
            get { return NotifyIcon?.Icon; }
            set { if (NotifyIcon != null) NotifyIcon.Icon = value; }
        }

        /// <summary>
        /// The tray allows at most 63 characters.
        /// </summary>
        public string Text
        {
            get { return NotifyIcon?.Text; }
            set { if (NotifyIcon != null) NotifyIcon.Text = value.Length > 63 ? value.Substring(0, 63) : value; }
        }

        public event DragEventHandler DragEnter;
        public event DragEventHandler DragOver;
        public event EventHandler DragLeave;
        public event DragEventHandler DragDrop;

        /// <summary>
        /// Shows a small window that takes drops, at the bottom right of the screen where the tray
        /// is, and raises its drag events as this object's.
        /// </summary>
        public void InitDrop()
        {
            var area = Screen.PrimaryScreen.WorkingArea;
            _dropWindow = new Form
            {
                Text = "Drop here",
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ShowInTaskbar = false,
                TopMost = true,
                AllowDrop = true,
                StartPosition = FormStartPosition.Manual,
                Size = new Size(96, 64),
            };
            _dropWindow.Location = new Point(area.Right - _dropWindow.Width, area.Bottom - _dropWindow.Height);
            _dropWindow.Controls.Add(new Label { Text = "Drop files or links", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            _dropWindow.DragEnter += (s, e) => DragEnter?.Invoke(this, e);
            _dropWindow.DragOver += (s, e) => DragOver?.Invoke(this, e);
            _dropWindow.DragLeave += (s, e) => DragLeave?.Invoke(this, e);
            _dropWindow.DragDrop += (s, e) => DragDrop?.Invoke(this, e);
            _dropWindow.Show();
        }

        public void Dispose()
        {
            Animation.Stop();
            _dropWindow?.Dispose();
            if (NotifyIcon != null)
            {
                NotifyIcon.Visible = false;
                NotifyIcon.Dispose();
            }
        }
    }

    public class NotifyIconAnimation
    {
        private readonly SuperNotifyIcon _owner;
        private Timer _timer;
        private Icon _baseIcon;

        internal NotifyIconAnimation(SuperNotifyIcon owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Shows each frame drawn over the icon for interval milliseconds, plays all frames the
        /// given number of times and then leaves the icon as it was.
        /// </summary>
        public void BeginWithOverlay(Icon icon, Bitmap[] frames, int interval, int repeat)
        {
            Stop();
            _baseIcon = icon;
            var shown = 0;
            _timer = new Timer { Interval = interval };
            _timer.Tick += (s, e) =>
            {
                if (shown == frames.Length * repeat)
                {
                    End(AnimationType.Normal);
                    return;
                }
                using (var canvas = icon.ToBitmap())
                {
                    using (var g = Graphics.FromImage(canvas))
                        g.DrawImage(frames[shown % frames.Length], new Rectangle(0, 0, canvas.Width, canvas.Height));
                    _owner.Icon = Icon.FromHandle(canvas.GetHicon());
                }
                shown++;
            };
            _timer.Start();
        }

        public Task End(AnimationType type)
        {
            if (Stop() && _baseIcon != null)
                _owner.Icon = _baseIcon;
            return Task.FromResult(true);
        }

        internal bool Stop()
        {
            if (_timer == null) return false;
            _timer.Dispose();
            _timer = null;
            return true;
        }
    }
}
