/*
 * A Panel that paints its whole client area with the themed primary task-dialog background when
 * Aero styles are available, and uses ordinary Panel painting otherwise.
 */
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;

namespace Uploadinator.Controls
{
    class AeroPrimaryPanel : Panel
    {
        public AeroPrimaryPanel()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (AeroCommon.SupportsAeroVisualStyles)
            {
                VisualStyleRenderer vsr = new VisualStyleRenderer(AeroCommon.TaskDialog.PrimaryPanel);
                vsr.DrawBackground(e.Graphics, ClientRectangle, e.ClipRectangle);
            }
            else
                base.OnPaint(e);
        }
    }
}
