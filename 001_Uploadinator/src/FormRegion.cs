/*
 * Captures the whole virtual screen when it is constructed, then covers that same area with a
 * topmost, borderless form whose background is the capture, so the user drags over a frozen image.
 * Mouse down starts a drag, each move rebuilds the rectangle and repaints its red outline, and
 * mouse up clips it, crops a copy into Result and closes. Escape, or a drag with no area, leaves
 * Result null. The capture is disposed on close; Result is a separate bitmap for the caller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Uploadinator
{
    /// <summary>
    /// Covers the whole screen with a screenshot of it. The rectangle dragged over it becomes
    /// Result and the form closes; Escape closes it with Result null.
    /// </summary>
    public partial class FormRegion : Form
    {
        private readonly Bitmap _screenshot;
        private Point _start;
        private Rectangle _selection;
        private bool _dragging;

        public Bitmap Result { get; private set; }

        public FormRegion()
        {
            InitializeComponent();
            labelInstructions.Text = Strings.ScreenshotRegionInstructions;

            // The virtual screen spans all monitors and can start at negative coordinates. Because
            // the form takes the same Bounds, client points match pixels of the bitmap, which
            // starts at 0,0.
            var bounds = SystemInformation.VirtualScreen;
            _screenshot = new Bitmap(bounds.Width, bounds.Height);
            using (var g = Graphics.FromImage(_screenshot))
            {
                g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            }
            Bounds = bounds;
            BackgroundImage = _screenshot;
            FormClosed += (sender, e) => _screenshot.Dispose();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Result = null;
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            _dragging = true;
            _start = e.Location;
            _selection = Rectangle.Empty;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!_dragging)
                return;
            // Min and Max keep the width and height positive in any drag direction; e.g. from
            // (100,80) to (40,20) gives left 40, top 20, right 100, bottom 80, a 60x60 rectangle.
            _selection = Rectangle.FromLTRB(Math.Min(_start.X, e.X), Math.Min(_start.Y, e.Y), Math.Max(_start.X, e.X), Math.Max(_start.Y, e.Y));
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!_dragging)
                return;
            // Takes in the release point, so a quick drag with no move events still has its
            // rectangle.
            OnMouseMove(e);
            _dragging = false;
            // A captured mouse can report points off the form, and Clone needs a rectangle inside
            // the bitmap.
            _selection.Intersect(new Rectangle(Point.Empty, _screenshot.Size));
            // A plain click gives zero size, so Result stays null and the form just closes.
            if (_selection.Width > 0 && _selection.Height > 0)
                Result = _screenshot.Clone(_selection, _screenshot.PixelFormat);
            Close();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Nothing is drawn until the drag has some area.
            if (_selection.Width > 0 && _selection.Height > 0)
            {
                using (var pen = new Pen(Color.Red, 1))
                {
                    e.Graphics.DrawRectangle(pen, _selection);
                }
            }
        }
    }
}
