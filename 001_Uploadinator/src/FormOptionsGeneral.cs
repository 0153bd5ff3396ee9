/*
 * Options page that loads Settings.Default into its controls in the constructor and writes each
 * user change straight back to Settings.Default. Only logout calls Save, just before restarting
 * the program. Three radio buttons encode two booleans: AutoClipboard (off versus on) and
 * AutoClipboardEmbed (main versus embed URL).
 */
using System;
using Uploadinator.Properties;

namespace Uploadinator
{
    public class FormOptionsGeneral : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxGeneral;
        private System.Windows.Forms.CheckBox checkBoxNotifications;
        private System.Windows.Forms.GroupBox groupBoxItems;
        private System.Windows.Forms.CheckBox checkBoxStartup;
        private System.Windows.Forms.GroupBox groupBoxAccount;
        private System.Windows.Forms.Label labelAuthUsername;
        private System.Windows.Forms.Button buttonLogout;
        private System.Windows.Forms.RadioButton radioButtonAutoClipboardEmbed;
        private System.Windows.Forms.RadioButton radioButtonAutoClipboardMain;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioButtonAutoClipboardOff;

        public FormOptionsGeneral()
        {
            InitializeComponent();

            // If Remember is false, the label gets "(temporary)" appended to show the sign-in
            // won't persist.
            labelAuthUsername.Text = "You're signed in as " + Settings.Default.Username;
            if (!Settings.Default.Remember)
            {
                labelAuthUsername.Text += " (temporary)";
            }

            // Setting Checked here fires the designer-wired handlers, which write the same values
            // back to the settings, so the round trip changes nothing.
            checkBoxStartup.Checked = Settings.Default.Startup;
            checkBoxNotifications.Checked = Settings.Default.Notifications;
            // Exactly one button is checked. With AutoClipboard false, Off is checked whatever
            // Embed holds; with true/false, Main is checked; with true/true, Embed is checked.
            radioButtonAutoClipboardOff.Checked = !Settings.Default.AutoClipboard;
            radioButtonAutoClipboardMain.Checked = Settings.Default.AutoClipboard && !Settings.Default.AutoClipboardEmbed;
            radioButtonAutoClipboardEmbed.Checked = Settings.Default.AutoClipboard && Settings.Default.AutoClipboardEmbed;
            // These handlers are attached only after the initial states are set, so loading the
            // radio buttons doesn't call UpdateAutoClipboard.
            radioButtonAutoClipboardOff.CheckedChanged += (sender, e) => UpdateAutoClipboard();
            radioButtonAutoClipboardMain.CheckedChanged += (sender, e) => UpdateAutoClipboard();
            radioButtonAutoClipboardEmbed.CheckedChanged += (sender, e) => UpdateAutoClipboard();
        }

        private void buttonLogout_Click(object sender, EventArgs e)
        {
            // The credentials are cleared and saved before the restart, so the new process starts
            // signed out.
            Settings.Default.Username = "";
            Settings.Default.PasswordHash = "";
            Settings.Default.Remember = false;
            Settings.Default.Save();
            Program.Restart();
        }

        private void checkBoxStartup_CheckedChanged(object sender, EventArgs e)
        {
            // This changes the in-memory setting only; it isn't saved here.
            Settings.Default.Startup = checkBoxStartup.Checked;
        }

        private void checkBoxNotifications_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.Notifications = checkBoxNotifications.Checked;
        }

        /// <summary>
        /// Changing the selection fires CheckedChanged on both the old and new button, so this can
        /// run twice. Each run reads the current radio states, so the final values match the
        /// selection. For example, choosing Embed sets AutoClipboard true and AutoClipboardEmbed
        /// true.
        /// </summary>
        private void UpdateAutoClipboard()
        {
            Settings.Default.AutoClipboard = !radioButtonAutoClipboardOff.Checked;
            Settings.Default.AutoClipboardEmbed = radioButtonAutoClipboardEmbed.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is null when the designer registered no components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Form designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.checkBoxStartup = new System.Windows.Forms.CheckBox();
            this.checkBoxNotifications = new System.Windows.Forms.CheckBox();
            this.groupBoxItems = new System.Windows.Forms.GroupBox();
            this.groupBoxAccount = new System.Windows.Forms.GroupBox();
            this.buttonLogout = new System.Windows.Forms.Button();
            this.labelAuthUsername = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButtonAutoClipboardMain = new System.Windows.Forms.RadioButton();
            this.radioButtonAutoClipboardEmbed = new System.Windows.Forms.RadioButton();
            this.radioButtonAutoClipboardOff = new System.Windows.Forms.RadioButton();
            this.groupBoxGeneral.SuspendLayout();
            this.groupBoxItems.SuspendLayout();
            this.groupBoxAccount.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxGeneral
            // 
            this.groupBoxGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxGeneral.Controls.Add(this.checkBoxStartup);
            this.groupBoxGeneral.Location = new System.Drawing.Point(1, 61);
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.groupBoxGeneral.Size = new System.Drawing.Size(399, 54);
            this.groupBoxGeneral.TabIndex = 3;
            this.groupBoxGeneral.TabStop = false;
            this.groupBoxGeneral.Text = "General";
            // 
            // checkBoxStartup
            // 
            this.checkBoxStartup.AutoSize = true;
            this.checkBoxStartup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxStartup.Location = new System.Drawing.Point(11, 22);
            this.checkBoxStartup.Name = "checkBoxStartup";
            this.checkBoxStartup.Size = new System.Drawing.Size(99, 20);
            this.checkBoxStartup.TabIndex = 2;
            this.checkBoxStartup.Text = "Start at login";
            this.checkBoxStartup.UseVisualStyleBackColor = true;
            this.checkBoxStartup.CheckedChanged += new System.EventHandler(this.checkBoxStartup_CheckedChanged);
            // 
            // checkBoxNotifications
            // 
            this.checkBoxNotifications.AutoSize = true;
            this.checkBoxNotifications.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxNotifications.Location = new System.Drawing.Point(22, 48);
            this.checkBoxNotifications.Name = "checkBoxNotifications";
            this.checkBoxNotifications.Size = new System.Drawing.Size(134, 20);
            this.checkBoxNotifications.TabIndex = 1;
            this.checkBoxNotifications.Text = "Show a notification";
            this.checkBoxNotifications.UseVisualStyleBackColor = true;
            this.checkBoxNotifications.CheckedChanged += new System.EventHandler(this.checkBoxNotifications_CheckedChanged);
            // 
            // groupBoxItems
            // 
            this.groupBoxItems.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxItems.Controls.Add(this.radioButtonAutoClipboardOff);
            this.groupBoxItems.Controls.Add(this.radioButtonAutoClipboardEmbed);
            this.groupBoxItems.Controls.Add(this.radioButtonAutoClipboardMain);
            this.groupBoxItems.Controls.Add(this.label1);
            this.groupBoxItems.Controls.Add(this.checkBoxNotifications);
            this.groupBoxItems.Location = new System.Drawing.Point(1, 121);
            this.groupBoxItems.Name = "groupBoxItems";
            this.groupBoxItems.Size = new System.Drawing.Size(399, 158);
            this.groupBoxItems.TabIndex = 4;
            this.groupBoxItems.TabStop = false;
            this.groupBoxItems.Text = "Items";
            // 
            // groupBoxAccount
            // 
            this.groupBoxAccount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxAccount.Controls.Add(this.buttonLogout);
            this.groupBoxAccount.Controls.Add(this.labelAuthUsername);
            this.groupBoxAccount.Location = new System.Drawing.Point(1, 1);
            this.groupBoxAccount.Name = "groupBoxAccount";
            this.groupBoxAccount.Size = new System.Drawing.Size(399, 54);
            this.groupBoxAccount.TabIndex = 5;
            this.groupBoxAccount.TabStop = false;
            this.groupBoxAccount.Text = "Account";
            // 
            // buttonLogout
            // 
            this.buttonLogout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonLogout.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonLogout.Location = new System.Drawing.Point(301, 20);
            this.buttonLogout.Name = "buttonLogout";
            this.buttonLogout.Size = new System.Drawing.Size(87, 23);
            this.buttonLogout.TabIndex = 3;
            this.buttonLogout.Text = "Logout";
            this.buttonLogout.UseVisualStyleBackColor = true;
            this.buttonLogout.Click += new System.EventHandler(this.buttonLogout_Click);
            // 
            // labelAuthUsername
            // 
            this.labelAuthUsername.AutoSize = true;
            this.labelAuthUsername.Location = new System.Drawing.Point(9, 24);
            this.labelAuthUsername.Name = "labelAuthUsername";
            this.labelAuthUsername.Size = new System.Drawing.Size(106, 15);
            this.labelAuthUsername.TabIndex = 2;
            this.labelAuthUsername.Text = "You\'re signed in as";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(194, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "When an item is added or changed:";
            // 
            // radioButtonAutoClipboardMain
            // 
            this.radioButtonAutoClipboardMain.AutoSize = true;
            this.radioButtonAutoClipboardMain.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButtonAutoClipboardMain.Location = new System.Drawing.Point(22, 100);
            this.radioButtonAutoClipboardMain.Name = "radioButtonAutoClipboardMain";
            this.radioButtonAutoClipboardMain.Size = new System.Drawing.Size(204, 20);
            this.radioButtonAutoClipboardMain.TabIndex = 2;
            this.radioButtonAutoClipboardMain.TabStop = true;
            this.radioButtonAutoClipboardMain.Text = "Put its main URL in the clipboard";
            this.radioButtonAutoClipboardMain.UseVisualStyleBackColor = true;
            // 
            // radioButtonAutoClipboardEmbed
            // 
            this.radioButtonAutoClipboardEmbed.AutoSize = true;
            this.radioButtonAutoClipboardEmbed.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButtonAutoClipboardEmbed.Location = new System.Drawing.Point(22, 126);
            this.radioButtonAutoClipboardEmbed.Name = "radioButtonAutoClipboardEmbed";
            this.radioButtonAutoClipboardEmbed.Size = new System.Drawing.Size(214, 20);
            this.radioButtonAutoClipboardEmbed.TabIndex = 3;
            this.radioButtonAutoClipboardEmbed.TabStop = true;
            this.radioButtonAutoClipboardEmbed.Text = "Put its embed URL in the clipboard";
            this.radioButtonAutoClipboardEmbed.UseVisualStyleBackColor = true;
            // 
            // radioButtonAutoClipboardOff
            // 
            this.radioButtonAutoClipboardOff.AutoSize = true;
            this.radioButtonAutoClipboardOff.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButtonAutoClipboardOff.Location = new System.Drawing.Point(22, 74);
            this.radioButtonAutoClipboardOff.Name = "radioButtonAutoClipboardOff";
            this.radioButtonAutoClipboardOff.Size = new System.Drawing.Size(174, 20);
            this.radioButtonAutoClipboardOff.TabIndex = 4;
            this.radioButtonAutoClipboardOff.TabStop = true;
            this.radioButtonAutoClipboardOff.Text = "Don\'t modify the clipboard";
            this.radioButtonAutoClipboardOff.UseVisualStyleBackColor = true;
            // 
            // FormOptionsGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(401, 302);
            this.Controls.Add(this.groupBoxAccount);
            this.Controls.Add(this.groupBoxItems);
            this.Controls.Add(this.groupBoxGeneral);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "FormOptionsGeneral";
            this.Text = "General";
            this.groupBoxGeneral.ResumeLayout(false);
            this.groupBoxGeneral.PerformLayout();
            this.groupBoxItems.ResumeLayout(false);
            this.groupBoxItems.PerformLayout();
            this.groupBoxAccount.ResumeLayout(false);
            this.groupBoxAccount.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
