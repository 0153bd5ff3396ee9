/*
 * Edits the proxy settings and writes each change straight into Properties.Settings.Default as the
 * user makes it; nothing in this form saves the settings. The constructor copies the stored values
 * into the controls and enables the address, port and credential fields to match the two flags.
 * The change handlers keep both the flags and those enabled states in step afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Uploadinator
{
	public class FormOptionsNetwork : Form
	{
		private System.ComponentModel.IContainer components;
		GroupBox groupBox1;
		TextBox textBoxProxy;
		RadioButton radioButton2;
		RadioButton radioButton1;
		TextBox textBoxProxyPort;
		Label labelProxyPort;
		CheckBox checkBoxProxyAuth;
		TextBox textBoxProxyUsername;
		Label labelProxyPassword;
		TextBox textBoxProxyPassword;
		Label labelProxyUsername;

		public FormOptionsNetwork()
		{
			InitializeComponent();

			//Load settings
			radioButton1.Checked = !Properties.Settings.Default.ProxyCustom;
			// Each Checked assignment that changes a button fires its handler, which stores the
			// same flag back.
			radioButton2.Checked = Properties.Settings.Default.ProxyCustom;
			textBoxProxy.Enabled = Properties.Settings.Default.ProxyCustom;
			labelProxyPort.Enabled = Properties.Settings.Default.ProxyCustom;
			textBoxProxyPort.Enabled = Properties.Settings.Default.ProxyCustom;

			checkBoxProxyAuth.Checked = Properties.Settings.Default.ProxyAuth;
			labelProxyUsername.Enabled = Properties.Settings.Default.ProxyAuth;
			labelProxyPassword.Enabled = Properties.Settings.Default.ProxyAuth;
			textBoxProxyUsername.Enabled = Properties.Settings.Default.ProxyAuth;
			textBoxProxyPassword.Enabled = Properties.Settings.Default.ProxyAuth;

			// Assigning Text fires the TextChanged handlers, which write the loaded values
			// straight back, so loading leaves the settings as they were.
			textBoxProxy.Text = Properties.Settings.Default.ProxyUri;
			// Replaces the designer's default "80" with the stored port.
			textBoxProxyPort.Text = Properties.Settings.Default.ProxyPort.ToString();
			textBoxProxyUsername.Text = Properties.Settings.Default.ProxyUsername;
			textBoxProxyPassword.Text = Properties.Settings.Default.ProxyPassword;
		}

		private void radioButton1_CheckedChanged(object sender, EventArgs e)
		{
			// Both radio buttons raise CheckedChanged when the choice switches, so each handler
			// acts only for the button that became checked.
			if (radioButton1.Checked == true)
			{
				Properties.Settings.Default.ProxyCustom = false;
				textBoxProxy.Enabled = false;
				labelProxyPort.Enabled = false;
				textBoxProxyPort.Enabled = false;
			}
		}

		private void radioButton2_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButton2.Checked == true)
			{
				Properties.Settings.Default.ProxyCustom = true;
				textBoxProxy.Enabled = true;
				labelProxyPort.Enabled = true;
				textBoxProxyPort.Enabled = true;
			}
		}

		private void checkBoxProxyAuth_CheckedChanged(object sender, EventArgs e)
		{
			// The credential fields follow this box even while the custom proxy is turned off.
			Properties.Settings.Default.ProxyAuth = ((CheckBox)sender).Checked;
			labelProxyUsername.Enabled = Properties.Settings.Default.ProxyAuth;
			labelProxyPassword.Enabled = Properties.Settings.Default.ProxyAuth;
			textBoxProxyUsername.Enabled = Properties.Settings.Default.ProxyAuth;
			textBoxProxyPassword.Enabled = Properties.Settings.Default.ProxyAuth;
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
			// Text that is not a whole number, such as an empty box or "80a", leaves the previous
			// port in the settings.
			if (int.TryParse(((TextBox)sender).Text, out port))
				Properties.Settings.Default.ProxyPort = port;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.textBoxProxyUsername = new System.Windows.Forms.TextBox();
			this.labelProxyPassword = new System.Windows.Forms.Label();
			this.textBoxProxyPassword = new System.Windows.Forms.TextBox();
			this.labelProxyUsername = new System.Windows.Forms.Label();
			this.checkBoxProxyAuth = new System.Windows.Forms.CheckBox();
			this.textBoxProxyPort = new System.Windows.Forms.TextBox();
			this.labelProxyPort = new System.Windows.Forms.Label();
			this.textBoxProxy = new System.Windows.Forms.TextBox();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			//
			// groupBox1
			//
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.textBoxProxyUsername);
			this.groupBox1.Controls.Add(this.labelProxyPassword);
			this.groupBox1.Controls.Add(this.textBoxProxyPassword);
			this.groupBox1.Controls.Add(this.labelProxyUsername);
			this.groupBox1.Controls.Add(this.checkBoxProxyAuth);
			this.groupBox1.Controls.Add(this.textBoxProxyPort);
			this.groupBox1.Controls.Add(this.labelProxyPort);
			this.groupBox1.Controls.Add(this.textBoxProxy);
			this.groupBox1.Controls.Add(this.radioButton2);
			this.groupBox1.Controls.Add(this.radioButton1);
			this.groupBox1.Location = new System.Drawing.Point(1, 1);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(432, 134);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Proxy";
			//
			// textBoxProxyUsername
			//
			this.textBoxProxyUsername.Location = new System.Drawing.Point(89, 99);
			this.textBoxProxyUsername.Name = "textBoxProxyUsername";
			this.textBoxProxyUsername.Size = new System.Drawing.Size(110, 23);
			this.textBoxProxyUsername.TabIndex = 9;
			this.textBoxProxyUsername.TextChanged += new System.EventHandler(this.textBoxProxyUsername_TextChanged);
			//
			// labelProxyPassword
			//
			this.labelProxyPassword.AutoSize = true;
			this.labelProxyPassword.Location = new System.Drawing.Point(205, 102);
			this.labelProxyPassword.Name = "labelProxyPassword";
			this.labelProxyPassword.Size = new System.Drawing.Size(60, 15);
			this.labelProxyPassword.TabIndex = 8;
			this.labelProxyPassword.Text = "Password:";
			//
			// textBoxProxyPassword
			//
			this.textBoxProxyPassword.Location = new System.Drawing.Point(271, 99);
			this.textBoxProxyPassword.Name = "textBoxProxyPassword";
			this.textBoxProxyPassword.Size = new System.Drawing.Size(110, 23);
			this.textBoxProxyPassword.TabIndex = 7;
			this.textBoxProxyPassword.UseSystemPasswordChar = true;
			this.textBoxProxyPassword.TextChanged += new System.EventHandler(this.textBoxProxyPassword_TextChanged);
			//
			// labelProxyUsername
			//
			this.labelProxyUsername.AutoSize = true;
			this.labelProxyUsername.Location = new System.Drawing.Point(20, 102);
			this.labelProxyUsername.Name = "labelProxyUsername";
			this.labelProxyUsername.Size = new System.Drawing.Size(63, 15);
			this.labelProxyUsername.TabIndex = 6;
			this.labelProxyUsername.Text = "Username:";
			//
			// checkBoxProxyAuth
			//
			this.checkBoxProxyAuth.AutoSize = true;
			this.checkBoxProxyAuth.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBoxProxyAuth.Location = new System.Drawing.Point(13, 76);
			this.checkBoxProxyAuth.Name = "checkBoxProxyAuth";
			this.checkBoxProxyAuth.Size = new System.Drawing.Size(158, 20);
			this.checkBoxProxyAuth.TabIndex = 5;
			this.checkBoxProxyAuth.Text = "Authentication required";
			this.checkBoxProxyAuth.UseVisualStyleBackColor = true;
			this.checkBoxProxyAuth.CheckedChanged += new System.EventHandler(this.checkBoxProxyAuth_CheckedChanged);
			//
			// textBoxProxyPort
			//
			this.textBoxProxyPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxProxyPort.Location = new System.Drawing.Point(385, 47);
			this.textBoxProxyPort.Name = "textBoxProxyPort";
			this.textBoxProxyPort.Size = new System.Drawing.Size(36, 23);
			this.textBoxProxyPort.TabIndex = 4;
			this.textBoxProxyPort.Text = "80";
			this.textBoxProxyPort.TextChanged += new System.EventHandler(this.textBoxProxyPort_TextChanged);
			//
			// labelProxyPort
			//
			this.labelProxyPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelProxyPort.AutoSize = true;
			this.labelProxyPort.Location = new System.Drawing.Point(347, 50);
			this.labelProxyPort.Name = "labelProxyPort";
			this.labelProxyPort.Size = new System.Drawing.Size(32, 15);
			this.labelProxyPort.TabIndex = 3;
			this.labelProxyPort.Text = "Port:";
			//
			// textBoxProxy
			//
			this.textBoxProxy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						  | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxProxy.Location = new System.Drawing.Point(142, 47);
			this.textBoxProxy.Name = "textBoxProxy";
			this.textBoxProxy.Size = new System.Drawing.Size(199, 23);
			this.textBoxProxy.TabIndex = 2;
			this.textBoxProxy.TextChanged += new System.EventHandler(this.textBoxProxy_TextChanged);
			//
			// radioButton2
			//
			this.radioButton2.AutoSize = true;
			this.radioButton2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButton2.Location = new System.Drawing.Point(13, 48);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(137, 20);
			this.radioButton2.TabIndex = 1;
			this.radioButton2.TabStop = true;
			this.radioButton2.Text = "Use a custom proxy:";
			this.radioButton2.UseVisualStyleBackColor = true;
			this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
			//
			// radioButton1
			//
			this.radioButton1.AutoSize = true;
			this.radioButton1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButton1.Location = new System.Drawing.Point(13, 22);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size(222, 20);
			this.radioButton1.TabIndex = 0;
			this.radioButton1.TabStop = true;
			this.radioButton1.Text = "Use the proxy set in Internet Options";
			this.radioButton1.UseVisualStyleBackColor = true;
			this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
			//
			// FormOptionsNetwork
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(434, 302);
			this.Controls.Add(this.groupBox1);
			this.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.Name = "FormOptionsNetwork";
			this.Text = "Network";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
