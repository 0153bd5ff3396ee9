/*
 * A Panel that fills its client area with the themed secondary task-dialog background when Aero
 * styles are available, and otherwise paints as an ordinary Panel.
 */
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;

namespace Uploadinator.Controls
{
    class AeroSecondaryPanel : Panel
    {
        public AeroSecondaryPanel()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (AeroCommon.SupportsAeroVisualStyles)
            {
                VisualStyleRenderer vsr = new VisualStyleRenderer(AeroCommon.TaskDialog.SecondaryPanel);
                vsr.DrawBackground(e.Graphics, ClientRectangle, e.ClipRectangle);
            }
            else
                base.OnPaint(e);
        }
    }
}
