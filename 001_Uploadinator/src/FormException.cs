/*
 * Shows an error dialog whose text is built from resource strings: a message carrying a hash,
 * whether a log was submitted, and whether the error is fatal. In fatal mode only the Exit button
 * remains, and any close of the dialog also ends the program. Exiting tries Program.Exit first and
 * falls back to Environment.Exit(0) if that throws.
 */
namespace Uploadinator
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FormException : Form
    {
        private Button buttonClose;
        private Button buttonExit;
        private IContainer components = null;
        private bool _isFatal;
        private LinkLabel linkLabelMessage;
        private Label mainInstructionsLabelHeading;

        public FormException(string hash, bool couldSubmit, bool isFatal)
        {
            this.Font = SystemFonts.MessageBoxFont;
            this.AutoScaleMode = AutoScaleMode.Dpi;
            InitializeComponent();
            mainInstructionsLabelHeading.Text = Strings.ExceptionHeading;
            // The first empty quote pair in the message gets the hash, so "" becomes "abc" for
            // hash abc; the three sections are joined by blank lines.
            Helpers.LinkifyText(linkLabelMessage, Strings.ExceptionMessage.Replace("\"\"", "\"" + hash + "\"") + "\n\n" + (couldSubmit ? Strings.ExceptionLogSubmitted : Strings.ExceptionLogNotSubmitted) + "\n\n" + (isFatal ? Strings.ExceptionMessageFatal : Strings.ExceptionMessageSafe) + "\n ", Strings.ExceptionLink);
            buttonExit.Text = Strings.ButtonExit;
            buttonClose.Text = Strings.ButtonClose;
            _isFatal = isFatal;
            if (isFatal)
            {
                // Exit takes the Close button's slot at the bottom right, and Close is disposed so
                // the user cannot dismiss a fatal error and keep running.
                buttonExit.Location = buttonClose.Location;
                buttonClose.Dispose();
            }
            this.FormClosing += new FormClosingEventHandler(this.FormException_FormClosing);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            try
            {
                Program.Exit();
            }
            catch
            {
                // If the orderly exit throws, the process is ended directly with code 0.
                Environment.Exit(0);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void FormException_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A fatal dialog closed by the title bar or Alt+F4 still exits the program; a
            // non-fatal one simply closes.
            if (_isFatal)
            {
                try
                {
                    Program.Exit();
                }
                catch
                {
                    Environment.Exit(0);
                }
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormException));
            this.mainInstructionsLabelHeading = new Label();
            this.linkLabelMessage = new LinkLabel();
            this.buttonExit = new Button();
            this.buttonClose = new Button();
            this.SuspendLayout();
            this.mainInstructionsLabelHeading.AutoSize = true;
            this.mainInstructionsLabelHeading.BackColor = Color.Transparent;
            this.mainInstructionsLabelHeading.Font = new Font("Segoe UI Light", 18f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.mainInstructionsLabelHeading.ForeColor = SystemColors.ControlText;
            this.mainInstructionsLabelHeading.Location = new Point(17, 18);
            this.mainInstructionsLabelHeading.Name = "mainInstructionsLabelHeading";
            this.mainInstructionsLabelHeading.Size = new Size(307, 32);
            this.mainInstructionsLabelHeading.TabIndex = 8;
            this.mainInstructionsLabelHeading.Text = "Something has gone wrong...";
            this.linkLabelMessage.Anchor = (AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Top);
            this.linkLabelMessage.AutoSize = true;
            this.linkLabelMessage.BackColor = Color.Transparent;
            this.linkLabelMessage.LinkArea = new LinkArea(0, 0);
            this.linkLabelMessage.Location = new Point(20, 63);
            this.linkLabelMessage.MaximumSize = new Size(320, 0);
            this.linkLabelMessage.Name = "linkLabelMessage";
            this.linkLabelMessage.Size = new Size(315, 135);
            this.linkLabelMessage.TabIndex = 10;
            this.linkLabelMessage.Text = resources.GetString("linkLabelMessage.Text");
            this.linkLabelMessage.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelMessage_LinkClicked);
            this.buttonExit.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom);
            this.buttonExit.FlatStyle = FlatStyle.System;
            this.buttonExit.Location = new Point(181, 237);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new Size(87, 23);
            this.buttonExit.TabIndex = 2;
            this.buttonExit.Text = "Exit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new EventHandler(this.buttonExit_Click);
            this.buttonClose.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom);
            this.buttonClose.FlatStyle = FlatStyle.System;
            this.buttonClose.Location = new Point(274, 237);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(87, 23);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            this.AutoScaleDimensions = new SizeF(7f, 15f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(376, 272);
            this.Controls.Add(this.mainInstructionsLabelHeading);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.linkLabelMessage);
            this.Controls.Add(this.buttonExit);
            this.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormException";
            this.Text = "FluffyApp";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void linkLabelMessage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // A click anywhere in the linked text opens the support site.
            OpenWebsite.Support();
        }
    }
}
