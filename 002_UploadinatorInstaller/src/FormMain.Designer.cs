namespace UploadinatorInstaller
{
    partial class FormMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.buttonInstall = new System.Windows.Forms.Button();
            this.labelLicenseMessage = new System.Windows.Forms.Label();
            this.linkLabelLicense = new System.Windows.Forms.LinkLabel();
            this.linkOptions = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // buttonInstall
            // 
            this.buttonInstall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonInstall.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonInstall.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonInstall.Location = new System.Drawing.Point(170, 158);
            this.buttonInstall.Name = "buttonInstall";
            this.buttonInstall.Size = new System.Drawing.Size(248, 87);
            this.buttonInstall.TabIndex = 0;
            this.buttonInstall.Text = "Install";
            this.buttonInstall.UseVisualStyleBackColor = true;
            this.buttonInstall.Click += new System.EventHandler(this.buttonInstall_Click);
            // 
            // labelLicenseMessage
            // 
            this.labelLicenseMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelLicenseMessage.AutoSize = true;
            this.labelLicenseMessage.BackColor = System.Drawing.Color.Transparent;
            this.labelLicenseMessage.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLicenseMessage.ForeColor = System.Drawing.Color.DarkGray;
            this.labelLicenseMessage.Location = new System.Drawing.Point(12, 448);
            this.labelLicenseMessage.Name = "labelLicenseMessage";
            this.labelLicenseMessage.Size = new System.Drawing.Size(198, 13);
            this.labelLicenseMessage.TabIndex = 4;
            this.labelLicenseMessage.Text = "By clicking \"Install\", you accept to the";
            // 
            // linkLabelLicense
            // 
            this.linkLabelLicense.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabelLicense.AutoSize = true;
            this.linkLabelLicense.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelLicense.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelLicense.LinkColor = System.Drawing.Color.DarkGray;
            this.linkLabelLicense.Location = new System.Drawing.Point(206, 448);
            this.linkLabelLicense.Name = "linkLabelLicense";
            this.linkLabelLicense.Size = new System.Drawing.Size(100, 13);
            this.linkLabelLicense.TabIndex = 5;
            this.linkLabelLicense.TabStop = true;
            this.linkLabelLicense.Text = "license agreement";
            this.linkLabelLicense.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelLicense_LinkClicked);
            // 
            // linkOptions
            // 
            this.linkOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkOptions.AutoSize = true;
            this.linkOptions.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkOptions.LinkColor = System.Drawing.Color.DarkGray;
            this.linkOptions.Location = new System.Drawing.Point(521, 448);
            this.linkOptions.Name = "linkOptions";
            this.linkOptions.Size = new System.Drawing.Size(49, 13);
            this.linkOptions.TabIndex = 9;
            this.linkOptions.TabStop = true;
            this.linkOptions.Text = "Options";
            this.linkOptions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkOptions_LinkClicked);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(582, 472);
            this.Controls.Add(this.linkOptions);
            this.Controls.Add(this.labelLicenseMessage);
            this.Controls.Add(this.linkLabelLicense);
            this.Controls.Add(this.buttonInstall);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.Text = "FormMain";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonInstall;
        private System.Windows.Forms.Label labelLicenseMessage;
        private System.Windows.Forms.LinkLabel linkLabelLicense;
        private System.Windows.Forms.LinkLabel linkOptions;
    }
}
