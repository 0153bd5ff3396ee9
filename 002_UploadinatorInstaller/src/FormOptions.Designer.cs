namespace UploadinatorInstaller
{
    partial class FormOptions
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
            this.labelPath = new System.Windows.Forms.Label();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.labelInstallType = new System.Windows.Forms.Label();
            this.comboBoxInstallType = new System.Windows.Forms.ComboBox();
            this.checkBoxDesktopShortcut = new System.Windows.Forms.CheckBox();
            this.checkBoxStartMenuShortcut = new System.Windows.Forms.CheckBox();
            this.checkBoxQuickLaunchShortcut = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelPath
            // 
            this.labelPath.AutoSize = true;
            this.labelPath.Location = new System.Drawing.Point(12, 15);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(70, 15);
            this.labelPath.TabIndex = 0;
            this.labelPath.Text = "Install folder:";
            // 
            // textBoxPath
            // 
            this.textBoxPath.Location = new System.Drawing.Point(12, 33);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.Size = new System.Drawing.Size(360, 23);
            this.textBoxPath.TabIndex = 1;
            // 
            // labelInstallType
            // 
            this.labelInstallType.AutoSize = true;
            this.labelInstallType.Location = new System.Drawing.Point(12, 66);
            this.labelInstallType.Name = "labelInstallType";
            this.labelInstallType.Size = new System.Drawing.Size(70, 15);
            this.labelInstallType.TabIndex = 2;
            this.labelInstallType.Text = "Install for:";
            // 
            // comboBoxInstallType
            // 
            this.comboBoxInstallType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInstallType.Location = new System.Drawing.Point(12, 84);
            this.comboBoxInstallType.Name = "comboBoxInstallType";
            this.comboBoxInstallType.Size = new System.Drawing.Size(360, 23);
            this.comboBoxInstallType.TabIndex = 3;
            // 
            // checkBoxDesktopShortcut
            // 
            this.checkBoxDesktopShortcut.AutoSize = true;
            this.checkBoxDesktopShortcut.Checked = true;
            this.checkBoxDesktopShortcut.Location = new System.Drawing.Point(12, 120);
            this.checkBoxDesktopShortcut.Name = "checkBoxDesktopShortcut";
            this.checkBoxDesktopShortcut.Size = new System.Drawing.Size(200, 19);
            this.checkBoxDesktopShortcut.TabIndex = 4;
            this.checkBoxDesktopShortcut.Text = "Create a desktop shortcut";
            this.checkBoxDesktopShortcut.UseVisualStyleBackColor = true;
            // 
            // checkBoxStartMenuShortcut
            // 
            this.checkBoxStartMenuShortcut.AutoSize = true;
            this.checkBoxStartMenuShortcut.Checked = true;
            this.checkBoxStartMenuShortcut.Location = new System.Drawing.Point(12, 145);
            this.checkBoxStartMenuShortcut.Name = "checkBoxStartMenuShortcut";
            this.checkBoxStartMenuShortcut.Size = new System.Drawing.Size(200, 19);
            this.checkBoxStartMenuShortcut.TabIndex = 5;
            this.checkBoxStartMenuShortcut.Text = "Create a Start menu shortcut";
            this.checkBoxStartMenuShortcut.UseVisualStyleBackColor = true;
            // 
            // checkBoxQuickLaunchShortcut
            // 
            this.checkBoxQuickLaunchShortcut.AutoSize = true;
            this.checkBoxQuickLaunchShortcut.Location = new System.Drawing.Point(12, 170);
            this.checkBoxQuickLaunchShortcut.Name = "checkBoxQuickLaunchShortcut";
            this.checkBoxQuickLaunchShortcut.Size = new System.Drawing.Size(200, 19);
            this.checkBoxQuickLaunchShortcut.TabIndex = 6;
            this.checkBoxQuickLaunchShortcut.Text = "Create a Quick Launch shortcut";
            this.checkBoxQuickLaunchShortcut.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(297, 200);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 25);
            this.buttonOK.TabIndex = 7;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // FormOptions
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 237);
            this.Controls.Add(this.labelPath);
            this.Controls.Add(this.textBoxPath);
            this.Controls.Add(this.labelInstallType);
            this.Controls.Add(this.comboBoxInstallType);
            this.Controls.Add(this.checkBoxDesktopShortcut);
            this.Controls.Add(this.checkBoxStartMenuShortcut);
            this.Controls.Add(this.checkBoxQuickLaunchShortcut);
            this.Controls.Add(this.buttonOK);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelPath;
        public System.Windows.Forms.TextBox textBoxPath;
        private System.Windows.Forms.Label labelInstallType;
        public System.Windows.Forms.ComboBox comboBoxInstallType;
        public System.Windows.Forms.CheckBox checkBoxDesktopShortcut;
        public System.Windows.Forms.CheckBox checkBoxStartMenuShortcut;
        public System.Windows.Forms.CheckBox checkBoxQuickLaunchShortcut;
        private System.Windows.Forms.Button buttonOK;
    }
}
