namespace Uploadinator
{
    partial class FormOptionsHotkeys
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
            this.groupBoxScreenshots = new System.Windows.Forms.GroupBox();
            this.buttonRegionKeys = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxRegion = new System.Windows.Forms.CheckBox();
            this.checkBoxAutoScreenshots = new System.Windows.Forms.CheckBox();
            this.groupBoxGlobalHotkey = new System.Windows.Forms.GroupBox();
            this.buttonGlobalHotkeyKeys = new System.Windows.Forms.Button();
            this.checkBoxGlobalHotkey = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxScreenshots.SuspendLayout();
            this.groupBoxGlobalHotkey.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxScreenshots
            // 
            this.groupBoxScreenshots.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxScreenshots.Controls.Add(this.buttonRegionKeys);
            this.groupBoxScreenshots.Controls.Add(this.label2);
            this.groupBoxScreenshots.Controls.Add(this.checkBoxRegion);
            this.groupBoxScreenshots.Controls.Add(this.checkBoxAutoScreenshots);
            this.groupBoxScreenshots.Location = new System.Drawing.Point(1, 93);
            this.groupBoxScreenshots.Name = "groupBoxScreenshots";
            this.groupBoxScreenshots.Size = new System.Drawing.Size(432, 102);
            this.groupBoxScreenshots.TabIndex = 3;
            this.groupBoxScreenshots.TabStop = false;
            this.groupBoxScreenshots.Text = "Screenshots";
            // 
            // buttonRegionKeys
            // 
            this.buttonRegionKeys.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonRegionKeys.Location = new System.Drawing.Point(266, 66);
            this.buttonRegionKeys.Name = "buttonRegionKeys";
            this.buttonRegionKeys.Size = new System.Drawing.Size(130, 23);
            this.buttonRegionKeys.TabIndex = 6;
            this.buttonRegionKeys.Text = "Region Hotkey";
            this.buttonRegionKeys.UseVisualStyleBackColor = true;
            this.buttonRegionKeys.Click += new System.EventHandler(this.buttonRegionKeys_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.label2.Location = new System.Drawing.Point(14, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(327, 15);
            this.label2.TabIndex = 3;
            this.label2.Text = "If you\'re running on Boot Camp, PrtScr means Shift+Fn+F11.";
            // 
            // checkBoxRegion
            // 
            this.checkBoxRegion.AutoSize = true;
            this.checkBoxRegion.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxRegion.Location = new System.Drawing.Point(11, 68);
            this.checkBoxRegion.Name = "checkBoxRegion";
            this.checkBoxRegion.Size = new System.Drawing.Size(241, 18);
            this.checkBoxRegion.TabIndex = 0;
            this.checkBoxRegion.Text = "Enable region capturing, with this sequence:";
            this.checkBoxRegion.UseVisualStyleBackColor = true;
            this.checkBoxRegion.CheckedChanged += new System.EventHandler(this.checkBoxRegion_CheckedChanged);
            // 
            // checkBoxAutoScreenshots
            // 
            this.checkBoxAutoScreenshots.AutoSize = true;
            this.checkBoxAutoScreenshots.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxAutoScreenshots.Location = new System.Drawing.Point(11, 21);
            this.checkBoxAutoScreenshots.Name = "checkBoxAutoScreenshots";
            this.checkBoxAutoScreenshots.Size = new System.Drawing.Size(292, 18);
            this.checkBoxAutoScreenshots.TabIndex = 0;
            this.checkBoxAutoScreenshots.Text = "Automatically upload upon pressing PrtScr or Alt+PrtScr";
            this.checkBoxAutoScreenshots.UseVisualStyleBackColor = true;
            this.checkBoxAutoScreenshots.CheckedChanged += new System.EventHandler(this.checkBoxAutoScreenshots_CheckedChanged);
            // 
            // groupBoxGlobalHotkey
            // 
            this.groupBoxGlobalHotkey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxGlobalHotkey.Controls.Add(this.label1);
            this.groupBoxGlobalHotkey.Controls.Add(this.buttonGlobalHotkeyKeys);
            this.groupBoxGlobalHotkey.Controls.Add(this.checkBoxGlobalHotkey);
            this.groupBoxGlobalHotkey.Location = new System.Drawing.Point(1, 1);
            this.groupBoxGlobalHotkey.Name = "groupBoxGlobalHotkey";
            this.groupBoxGlobalHotkey.Size = new System.Drawing.Size(432, 86);
            this.groupBoxGlobalHotkey.TabIndex = 4;
            this.groupBoxGlobalHotkey.TabStop = false;
            this.groupBoxGlobalHotkey.Text = "Global Hotkey";
            // 
            // buttonGlobalHotkeyKeys
            // 
            this.buttonGlobalHotkeyKeys.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonGlobalHotkeyKeys.Location = new System.Drawing.Point(232, 20);
            this.buttonGlobalHotkeyKeys.Name = "buttonGlobalHotkeyKeys";
            this.buttonGlobalHotkeyKeys.Size = new System.Drawing.Size(130, 23);
            this.buttonGlobalHotkeyKeys.TabIndex = 9;
            this.buttonGlobalHotkeyKeys.Text = "Global Hotkey";
            this.buttonGlobalHotkeyKeys.UseVisualStyleBackColor = true;
            this.buttonGlobalHotkeyKeys.Click += new System.EventHandler(this.buttonGlobalHotkeyKeys_Click);
            // 
            // checkBoxGlobalHotkey
            // 
            this.checkBoxGlobalHotkey.AutoSize = true;
            this.checkBoxGlobalHotkey.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxGlobalHotkey.Location = new System.Drawing.Point(11, 22);
            this.checkBoxGlobalHotkey.Name = "checkBoxGlobalHotkey";
            this.checkBoxGlobalHotkey.Size = new System.Drawing.Size(231, 20);
            this.checkBoxGlobalHotkey.TabIndex = 8;
            this.checkBoxGlobalHotkey.Text = "Enable, using the following sequence:";
            this.checkBoxGlobalHotkey.UseVisualStyleBackColor = true;
            this.checkBoxGlobalHotkey.CheckedChanged += new System.EventHandler(this.checkBoxGlobalHotkey_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.label1.Location = new System.Drawing.Point(14, 45);
            this.label1.MaximumSize = new System.Drawing.Size(400, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(390, 30);
            this.label1.TabIndex = 10;
            this.label1.Text = "You can press this within 5 seconds after PrtScr/Alt+PrtScr to upload the screens" +
    "hot you took.";
            // 
            // FormOptionsHotkeys
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 302);
            this.Controls.Add(this.groupBoxGlobalHotkey);
            this.Controls.Add(this.groupBoxScreenshots);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "FormOptionsHotkeys";
            this.Text = "Hotkeys";
            this.groupBoxScreenshots.ResumeLayout(false);
            this.groupBoxScreenshots.PerformLayout();
            this.groupBoxGlobalHotkey.ResumeLayout(false);
            this.groupBoxGlobalHotkey.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxScreenshots;
        private System.Windows.Forms.CheckBox checkBoxRegion;
        private System.Windows.Forms.CheckBox checkBoxAutoScreenshots;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonRegionKeys;
        private System.Windows.Forms.GroupBox groupBoxGlobalHotkey;
        private System.Windows.Forms.Button buttonGlobalHotkeyKeys;
        private System.Windows.Forms.CheckBox checkBoxGlobalHotkey;
        private System.Windows.Forms.Label label1;

    }
}
