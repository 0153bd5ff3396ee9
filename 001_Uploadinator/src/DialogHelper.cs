/*
 * Paints task-dialog style panel backgrounds onto WinForms controls through the visual styles
 * renderer. It paints only when the OS is Windows Vista or later and visual styles are active;
 * otherwise nothing is drawn and the control keeps its default background. The three paint methods
 * match the Paint event signature so they can be attached as handlers, and each passes the
 * control's client rectangle and the clip rectangle to DrawThemeBackground.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Uploadinator
{
    // http://stackoverflow.com/questions/4521458/my-program-appears-as-win-2000-style-taskdialog-vs-a-vista-style-one-standard-m
    internal class DialogHelper
    {
        public static void ControlPaintPrimary(object sender, PaintEventArgs e)
        {
            // The sender must be a Control or the cast throws. The full client area is the drawing
            // bounds, and the clip rectangle limits painting to the region being repainted.
            DrawThemeBackground(e.Graphics, Controls.AeroCommon.TaskDialog.PrimaryPanel, ((Control)sender).ClientRectangle, e.ClipRectangle);
        }

        public static void ControlPaintSecondary(object sender, PaintEventArgs e)
        {
            DrawThemeBackground(e.Graphics, Controls.AeroCommon.TaskDialog.SecondaryPanel, ((Control)sender).ClientRectangle, e.ClipRectangle);
        }

        public static void ControlPaintSeparator(object sender, PaintEventArgs e)
        {
            // A separator is drawn exactly like a secondary panel.
            DialogHelper.ControlPaintSecondary(sender, e);
        }

        public static void DrawThemeBackground(IDeviceContext dc, System.Windows.Forms.VisualStyles.VisualStyleElement element, Rectangle bounds, Rectangle clipRectangle)
        {
            // When unsupported, nothing is drawn; constructing a VisualStyleRenderer throws when
            // visual styles are unavailable.
            if (DialogHelper.IsTaskDialogThemeSupported)
            {
                // A new renderer is built on each paint call, so nothing is cached between paints.
                System.Windows.Forms.VisualStyles.VisualStyleRenderer visualStyleRenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(element);
                visualStyleRenderer.DrawBackground(dc, bounds, clipRectangle);
            }
        }

        public static bool IsTaskDialogThemeSupported
        {
            get
            {
                // All three checks must hold: the OS version, renderer support, and the
                // application rendering with visual styles.
                return DialogHelper.IsWindowsVistaOrLater && System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported && Application.RenderWithVisualStyles;
            }
        }

        /// <summary>
        /// Version compares major, minor, then build, so 5.1.2600 fails and 6.1.7600 passes.
        /// </summary>
        public static bool IsWindowsVistaOrLater
        {
            get
            {
                // Only version 6.0.6000 or higher passes.
                return (Environment.OSVersion.Platform == PlatformID.Win32NT) && (Environment.OSVersion.Version >= new Version(6, 0, 6000));
            }
        }
    }
}
