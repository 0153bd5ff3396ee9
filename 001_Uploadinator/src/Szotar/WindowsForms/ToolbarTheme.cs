/*
 * Lists the toolbar and tab-bar themes as a plain enumeration.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Szotar.WindowsForms {
	public enum ToolbarTheme { Toolbar, MediaToolbar, CommunicationsToolbar, BrowserTabBar, HelpBar };

} //end namespace Szotar.WindowsForms
