using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Uploadinator.Controls
{
  /// <summary>
  /// Implements shared class AeroGroupBox.
  /// </summary>
  class AeroGroupBox : GroupBox
  {
    /// <summary>
    /// Initializes a new instance of the AeroGroupBox class.
    /// </summary>
    public AeroGroupBox()
    {
      // Padding: 12px on the left and right edges; 6px on the top and bottom edges
      Padding = new Padding(12, 6, 12, 6);
    }
    /// <summary>
    /// base.OnPaint is never called, so the stock group box frame is not drawn; only the title and
    /// the separator line appear. For a title measured at 60x14, the line starts at x=61, y=8 and
    /// runs one pixel high to the control's right edge.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      // Determine the size that the title text will occupy when it's rendered using this GroupBox's font; we'll
      // use this size information to position the groupbox border line behind the text.
      Size sizeText = e.Graphics.MeasureString(Text, Font).ToSize();

      // Define a standard windows rectangle object; this will instruct the Windows Vista UXTheme API when to start and
      // stop rendering the dark border line (stop rendering where the text is).
      Rectangle rectBorder = new Rectangle(sizeText.Width + 1,
          sizeText.Height / 2 + 1, Width - sizeText.Width, 1);

      // The title sits at the client origin, so the line's left offset depends on it starting
      // there.
      TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle.Location, ForeColor);

      VisualStyleRenderer st;
      // Themed drawing is used only where the task dialog theme is available; otherwise a plain
      // line is drawn.
      if (DialogHelper.IsTaskDialogThemeSupported)
      {
        // Instantiate the Windows Vista VisualStyle object for UXTheme rendering.
        st = new VisualStyleRenderer(AeroCommon.TaskDialog.SecondaryPanel);

        // Render the UXTheme box object using the graphics object managed by the PaintEventArgs event object
        // (e), using the parameters contained within the Rectangle object (rectBorder).
        st.DrawBackground(e.Graphics, rectBorder);
      }
      else
      {
        e.Graphics.FillRectangle(SystemBrushes.ControlDark, rectBorder);
      }
    }
    /// <summary>
    /// Reduces padding to match roughly the placement of the border on Windows Vista
    /// </summary>
    [DefaultValue(typeof(Padding), "12,6,12,6")]
    public new Padding Padding
    {
      // The DefaultValue above must stay equal to the constructor's padding, or the designer will
      // treat the default as a change and write it out.
      get
      {
        return base.Padding;
      }
      set
      {
        base.Padding = value;
      }
    }
  }
}
