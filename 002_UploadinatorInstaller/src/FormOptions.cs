using System.Windows.Forms;

namespace UploadinatorInstaller
{
    /// <summary>
    /// The install options: the folder, the install type and the shortcuts. FormMain reads and
    /// sets the controls.
    /// </summary>
    public partial class FormOptions : Form
    {
        public FormOptions()
        {
            InitializeComponent();
        }
    }
}
