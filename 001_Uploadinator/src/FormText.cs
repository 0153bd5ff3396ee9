using System;
using System.Windows.Forms;

namespace Uploadinator
{
    /// <summary>
    /// Uploads the typed text as a text file, under the given file name or a timed one.
    /// </summary>
    public partial class FormText : Form
    {
        private readonly DropAdder _itemAdder;

        public FormText(DropAdder itemAdder)
        {
            _itemAdder = itemAdder;
            InitializeComponent();
        }

        private void textBoxText_TextChanged(object sender, EventArgs e)
        {
            buttonUpload.Enabled = textBoxText.Text != "";
        }

        private void buttonUpload_Click(object sender, EventArgs e)
        {
            var fileName = textBoxFileName.Text.Trim();
            if (fileName == "")
                _itemAdder.UploadText(textBoxText.Text);
            else
                _itemAdder.UploadText(textBoxText.Text, fileName);
            Close();
        }
    }
}
