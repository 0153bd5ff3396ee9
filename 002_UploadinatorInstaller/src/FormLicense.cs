/*
 * Modal window that shows the license text from resources.
 */
using System.Windows.Forms;

namespace UploadinatorInstaller
{
    public partial class FormLicense : Form
    {
        public FormLicense()
        {
            InitializeComponent();
        }
    }
}
