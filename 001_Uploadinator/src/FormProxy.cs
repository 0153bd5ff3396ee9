/*
 * A proxy settings dialog that edits Properties.Settings.Default live: each control's change
 * handler writes its value straight into the settings as the user types or clicks.
 * UpdateControlStates then re-derives which controls are checked and enabled from the ProxyCustom
 * and ProxyAuth flags. The constructor builds the controls, syncs their states and loads the text
 * fields from the settings.
 */
using System;
using System.ComponentModel;

using System.Drawing;
using System.Windows.Forms;

namespace Uploadinator
{
    public class FormProxy : Form
    {
        #region Private Components
        private IContainer components = null;
        private TextBox textBoxProxy;
        private RadioButton radioButtonCustomProxy;
        private TextBox textBoxProxyPort;
        private Label labelProxyPort;
        private CheckBox checkBoxProxyAuth;
        private TextBox textBoxProxyUsername;
        private Label labelProxyPassword;
        private TextBox textBoxProxyPassword;
        private Label labelProxyUsername;
        private RadioButton radioButtonNoProxy; 
        #endregion

        public FormProxy()
        {
            InitializeComponent();
            // Setting Checked here can raise the CheckedChanged handlers, which write the same
            // flag values back and call UpdateControlStates again, so the settings end up
            // unchanged.
            this.UpdateControlStates();
            // Each Text assignment raises that box's TextChanged handler, which writes the loaded
            // value straight back to settings; the port, formatted from an int, always parses
            // back.
            this.textBoxProxy.Text = Properties.Settings.Default.ProxyUri;
            this.textBoxProxyPort.Text = Properties.Settings.Default.ProxyPort.ToString();
            this.textBoxProxyUsername.Text = Properties.Settings.Default.ProxyUsername;
            this.textBoxProxyPassword.Text = Properties.Settings.Default.ProxyPassword;
        }

        /// <summary>
        /// The username and password controls are enabled only when ProxyCustom and ProxyAuth are
        /// both true. The auth check box keeps its saved checked state even while disabled.
        /// </summary>
        private void UpdateControlStates()
        {
            this.radioButtonNoProxy.Checked = !Properties.Settings.Default.ProxyCustom;
            this.radioButtonCustomProxy.Checked = Properties.Settings.Default.ProxyCustom;
            this.textBoxProxy.Enabled = Properties.Settings.Default.ProxyCustom;
            this.labelProxyPort.Enabled = Properties.Settings.Default.ProxyCustom;
            this.textBoxProxyPort.Enabled = Properties.Settings.Default.ProxyCustom;
            this.checkBoxProxyAuth.Enabled = Properties.Settings.Default.ProxyCustom;
            this.checkBoxProxyAuth.Checked = Properties.Settings.Default.ProxyAuth;
            this.labelProxyUsername.Enabled = Properties.Settings.Default.ProxyCustom && Properties.Settings.Default.ProxyAuth;
            this.labelProxyPassword.Enabled = Properties.Settings.Default.ProxyCustom && Properties.Settings.Default.ProxyAuth;
            this.textBoxProxyUsername.Enabled = Properties.Settings.Default.ProxyCustom && Properties.Settings.Default.ProxyAuth;
            this.textBoxProxyPassword.Enabled = Properties.Settings.Default.ProxyCustom && Properties.Settings.Default.ProxyAuth;           
        }

        private void radioButtonNoProxy_CheckedChanged(object sender, EventArgs e)
        {
            // Switching radio buttons raises CheckedChanged on both buttons, so this guard acts
            // only for the button that became checked.
            if (this.radioButtonNoProxy.Checked)
            {
                Properties.Settings.Default.ProxyCustom = false;
                this.UpdateControlStates();
            }
        }

        private void radioButtonCustomProxy_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonCustomProxy.Checked)
            {
                Properties.Settings.Default.ProxyCustom = true;
                this.UpdateControlStates();
            }
        }

        private void checkBoxProxyAuth_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.ProxyAuth = ((CheckBox)sender).Checked;
            // Re-running UpdateControlStates enables or disables the credential fields to match
            // the new ProxyAuth value.
            this.UpdateControlStates();
        }

        private void textBoxProxyUsername_TextChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.ProxyUsername = ((TextBox)sender).Text;
        }

        private void textBoxProxyPassword_TextChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.ProxyPassword = ((TextBox)sender).Text;
        }

        private void textBoxProxy_TextChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.ProxyUri = ((TextBox)sender).Text;
        }

        private void textBoxProxyPort_TextChanged(object sender, EventArgs e)
        {
            int port;
            // Text that fails to parse, such as "" or "8a", leaves the last valid port in
            // settings. No range check is made, so "-1" or "99999" is stored as typed.
            if (int.TryParse(((TextBox)sender).Text, out port))
            {
                Properties.Settings.Default.ProxyPort = port;
            }
        }

        #region Component Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.radioButtonNoProxy = new System.Windows.Forms.RadioButton();
            this.textBoxProxyUsername = new System.Windows.Forms.TextBox();
            this.labelProxyPassword = new System.Windows.Forms.Label();
            this.textBoxProxyPassword = new System.Windows.Forms.TextBox();
            this.labelProxyUsername = new System.Windows.Forms.Label();
            this.checkBoxProxyAuth = new System.Windows.Forms.CheckBox();
            this.textBoxProxyPort = new System.Windows.Forms.TextBox();
            this.labelProxyPort = new System.Windows.Forms.Label();
            this.textBoxProxy = new System.Windows.Forms.TextBox();
            this.radioButtonCustomProxy = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // radioButtonNoProxy
            // 
            this.radioButtonNoProxy.AutoSize = true;
            this.radioButtonNoProxy.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButtonNoProxy.Location = new System.Drawing.Point(12, 12);
            this.radioButtonNoProxy.Name = "radioButtonNoProxy";
            this.radioButtonNoProxy.Size = new System.Drawing.Size(155, 20);
            this.radioButtonNoProxy.TabIndex = 10;
            this.radioButtonNoProxy.TabStop = true;
            this.radioButtonNoProxy.Text = "Use a direct connection";
            this.radioButtonNoProxy.UseVisualStyleBackColor = true;
            this.radioButtonNoProxy.CheckedChanged += new System.EventHandler(this.radioButtonNoProxy_CheckedChanged);
            // 
            // textBoxProxyUsername
            // 
            this.textBoxProxyUsername.Location = new System.Drawing.Point(93, 92);
            this.textBoxProxyUsername.Name = "textBoxProxyUsername";
            this.textBoxProxyUsername.Size = new System.Drawing.Size(220, 23);
            this.textBoxProxyUsername.TabIndex = 9;
            this.textBoxProxyUsername.TextChanged += new System.EventHandler(this.textBoxProxyUsername_TextChanged);
            // 
            // labelProxyPassword
            // 
            this.labelProxyPassword.AutoSize = true;
            this.labelProxyPassword.Location = new System.Drawing.Point(24, 124);
            this.labelProxyPassword.Name = "labelProxyPassword";
            this.labelProxyPassword.Size = new System.Drawing.Size(60, 15);
            this.labelProxyPassword.TabIndex = 8;
            this.labelProxyPassword.Text = "Password:";
            // 
            // textBoxProxyPassword
            // 
            this.textBoxProxyPassword.Location = new System.Drawing.Point(93, 121);
            this.textBoxProxyPassword.Name = "textBoxProxyPassword";
            this.textBoxProxyPassword.Size = new System.Drawing.Size(220, 23);
            this.textBoxProxyPassword.TabIndex = 7;
            this.textBoxProxyPassword.UseSystemPasswordChar = true;
            this.textBoxProxyPassword.TextChanged += new System.EventHandler(this.textBoxProxyPassword_TextChanged);
            // 
            // labelProxyUsername
            // 
            this.labelProxyUsername.AutoSize = true;
            this.labelProxyUsername.Location = new System.Drawing.Point(24, 95);
            this.labelProxyUsername.Name = "labelProxyUsername";
            this.labelProxyUsername.Size = new System.Drawing.Size(63, 15);
            this.labelProxyUsername.TabIndex = 6;
            this.labelProxyUsername.Text = "Username:";
            // 
            // checkBoxProxyAuth
            // 
            this.checkBoxProxyAuth.AutoSize = true;
            this.checkBoxProxyAuth.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxProxyAuth.Location = new System.Drawing.Point(12, 66);
            this.checkBoxProxyAuth.Name = "checkBoxProxyAuth";
            this.checkBoxProxyAuth.Size = new System.Drawing.Size(158, 20);
            this.checkBoxProxyAuth.TabIndex = 5;
            this.checkBoxProxyAuth.Text = "Authentication required";
            this.checkBoxProxyAuth.UseVisualStyleBackColor = true;
            this.checkBoxProxyAuth.CheckedChanged += new System.EventHandler(this.checkBoxProxyAuth_CheckedChanged);
            // 
            // textBoxProxyPort
            // 
            this.textBoxProxyPort.Location = new System.Drawing.Point(407, 37);
            this.textBoxProxyPort.Name = "textBoxProxyPort";
            this.textBoxProxyPort.Size = new System.Drawing.Size(36, 23);
            this.textBoxProxyPort.TabIndex = 4;
            this.textBoxProxyPort.Text = "80";
            this.textBoxProxyPort.TextChanged += new System.EventHandler(this.textBoxProxyPort_TextChanged);
            // 
            // labelProxyPort
            // 
            this.labelProxyPort.AutoSize = true;
            this.labelProxyPort.Location = new System.Drawing.Point(369, 40);
            this.labelProxyPort.Name = "labelProxyPort";
            this.labelProxyPort.Size = new System.Drawing.Size(32, 15);
            this.labelProxyPort.TabIndex = 3;
            this.labelProxyPort.Text = "Port:";
            // 
            // textBoxProxy
            // 
            this.textBoxProxy.Location = new System.Drawing.Point(143, 37);
            this.textBoxProxy.Name = "textBoxProxy";
            this.textBoxProxy.Size = new System.Drawing.Size(220, 23);
            this.textBoxProxy.TabIndex = 2;
            this.textBoxProxy.TextChanged += new System.EventHandler(this.textBoxProxy_TextChanged);
            // 
            // radioButtonCustomProxy
            // 
            this.radioButtonCustomProxy.AutoSize = true;
            this.radioButtonCustomProxy.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButtonCustomProxy.Location = new System.Drawing.Point(12, 38);
            this.radioButtonCustomProxy.Name = "radioButtonCustomProxy";
            this.radioButtonCustomProxy.Size = new System.Drawing.Size(137, 20);
            this.radioButtonCustomProxy.TabIndex = 1;
            this.radioButtonCustomProxy.TabStop = true;
            this.radioButtonCustomProxy.Text = "Use a custom proxy:";
            this.radioButtonCustomProxy.UseVisualStyleBackColor = true;
            this.radioButtonCustomProxy.CheckedChanged += new System.EventHandler(this.radioButtonCustomProxy_CheckedChanged);
            // 
            // FormProxy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(484, 161);
            this.Controls.Add(this.textBoxProxy);
            this.Controls.Add(this.radioButtonNoProxy);
            this.Controls.Add(this.textBoxProxyUsername);
            this.Controls.Add(this.labelProxyPassword);
            this.Controls.Add(this.radioButtonCustomProxy);
            this.Controls.Add(this.textBoxProxyPassword);
            this.Controls.Add(this.labelProxyUsername);
            this.Controls.Add(this.labelProxyPort);
            this.Controls.Add(this.checkBoxProxyAuth);
            this.Controls.Add(this.textBoxProxyPort);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormProxy";
            this.Text = "Custom Connection";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
