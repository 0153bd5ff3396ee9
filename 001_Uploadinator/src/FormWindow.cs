using System.Windows.Forms;

namespace Uploadinator
{
    /// <summary>
    /// The main window. It shows one screen at a time (sign-in, then the items), each a form
    /// placed inside it; closing it ends the program.
    /// </summary>
    public partial class FormWindow : Form
    {
        private Form _content;

        public FormWindow()
        {
            InitializeComponent();
            Text = Program.Name;
            FormClosed += (sender, e) => Program.Exit();
        }

        /// <summary>
        /// Shows the form inside the window, without its border and filling it, in place of the
        /// previous one, which is closed.
        /// </summary>
        public void SetContent(Form form)
        {
            SuspendLayout();
            var previous = _content;
            _content = form;
            form.TopLevel = false;
            form.FormBorderStyle = FormBorderStyle.None;
            form.Dock = DockStyle.Fill;
            Controls.Add(form);
            form.Show();
            if (previous != null)
            {
                Controls.Remove(previous);
                previous.Dispose();
            }
            ResumeLayout();
        }
    }
}
