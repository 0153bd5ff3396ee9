/*
 * A Label that draws its text with the themed main-instruction style when Aero styles are
 * available, and otherwise paints as a normal Label.
 */
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;

namespace Uploadinator.Controls
{
    public class MainInstructionsLabel : Label
    {
        public MainInstructionsLabel()
        {
            // The fallback base painting path uses this color and font.
            ForeColor = System.Drawing.Color.FromArgb(0, 51, 153);
            Font = new System.Drawing.Font("Segoe UI", 12F, GraphicsUnit.Point);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (AeroCommon.SupportsAeroVisualStyles)
            {
                VisualStyleRenderer vsr = new VisualStyleRenderer(AeroCommon.TextStyle.MainInstruction);
                vsr.DrawText(e.Graphics, ClientRectangle, Text);
            }
            else
                base.OnPaint(e);
        }
    }
}
