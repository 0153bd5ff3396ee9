// Stand-ins for the parts of three libraries that the program only sets at its start, and for a
// link-looking label: Akavache's BlobCache.ApplicationName, Splat's BitmapLoader.Current with its
// WinForms PlatformBitmapLoader, and wyDay.Controls.LinkLabel2.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Akavache
{
    public static class BlobCache
    {
        public static string ApplicationName { get; set; }
    }
}

namespace Splat
{
    public interface IBitmapLoader { }

    public static class BitmapLoader
    {
        public static IBitmapLoader Current { get; set; }
    }
}

namespace Splat.WinForms
{
    public class PlatformBitmapLoader : IBitmapLoader { }
}

namespace wyDay.Controls
{
    /// <summary>
    /// A label that looks like a link: underlined, in RegularColor (HoverColor under the mouse),
    /// with the hand cursor; clicking it raises Click as any control does.
    /// </summary>
    public class LinkLabel2 : Label
    {
        private bool _hovered;

        public LinkLabel2()
        {
            Cursor = Cursors.Hand;
        }

        public Color HoverColor { get; set; } = Color.Empty;
        public Color RegularColor { get; set; } = Color.Empty;

        protected override void OnMouseEnter(EventArgs e) { _hovered = true; Invalidate(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { _hovered = false; Invalidate(); base.OnMouseLeave(e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            var color = _hovered && !HoverColor.IsEmpty ? HoverColor : !RegularColor.IsEmpty ? RegularColor : ForeColor;
            using (var font = new Font(Font, FontStyle.Underline))
                TextRenderer.DrawText(e.Graphics, Text, font, ClientRectangle, color, TextFormatFlags.Left);
        }
    }
}
