namespace Uploadinator
{
    partial class FormOptionsUpdates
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
            this.checkBoxAuto = new System.Windows.Forms.CheckBox();
            this.buttonCheck = new System.Windows.Forms.Button();
            this.groupBoxUpdates = new System.Windows.Forms.GroupBox();
            this.labelLastCheck = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxProfile = new System.Windows.Forms.CheckBox();
            this.groupBoxUpdates.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxAuto
            // 
            this.checkBoxAuto.AutoSize = true;
            this.checkBoxAuto.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxAuto.Location = new System.Drawing.Point(11, 22);
            this.checkBoxAuto.Name = "checkBoxAuto";
            this.checkBoxAuto.Size = new System.Drawing.Size(203, 20);
            this.checkBoxAuto.TabIndex = 1;
            this.checkBoxAuto.Text = "Check for updates automatically";
            this.checkBoxAuto.UseVisualStyleBackColor = true;
            this.checkBoxAuto.CheckedChanged += new System.EventHandler(this.checkBoxAuto_CheckedChanged);
            // 
            // buttonCheck
            // 
            this.buttonCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCheck.Location = new System.Drawing.Point(11, 117);
            this.buttonCheck.Name = "buttonCheck";
            this.buttonCheck.Size = new System.Drawing.Size(87, 23);
            this.buttonCheck.TabIndex = 2;
            this.buttonCheck.Text = "Check now";
            this.buttonCheck.UseVisualStyleBackColor = true;
            this.buttonCheck.Click += new System.EventHandler(this.buttonCheck_Click);
            // 
            // groupBoxUpdates
            // 
            this.groupBoxUpdates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxUpdates.Controls.Add(this.labelLastCheck);
            this.groupBoxUpdates.Controls.Add(this.label1);
            this.groupBoxUpdates.Controls.Add(this.checkBoxProfile);
            this.groupBoxUpdates.Controls.Add(this.checkBoxAuto);
            this.groupBoxUpdates.Controls.Add(this.buttonCheck);
            this.groupBoxUpdates.Location = new System.Drawing.Point(1, 1);
            this.groupBoxUpdates.Name = "groupBoxUpdates";
            this.groupBoxUpdates.Size = new System.Drawing.Size(432, 157);
            this.groupBoxUpdates.TabIndex = 6;
            this.groupBoxUpdates.TabStop = false;
            this.groupBoxUpdates.Text = "Updates";
            // 
            // labelLastCheck
            // 
            this.labelLastCheck.AutoSize = true;
            this.labelLastCheck.Location = new System.Drawing.Point(104, 121);
            this.labelLastCheck.Name = "labelLastCheck";
            this.labelLastCheck.Size = new System.Drawing.Size(99, 15);
            this.labelLastCheck.TabIndex = 12;
            this.labelLastCheck.Text = "Last check: Never";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.label1.Location = new System.Drawing.Point(14, 71);
            this.label1.MaximumSize = new System.Drawing.Size(400, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(338, 30);
            this.label1.TabIndex = 11;
            this.label1.Text = "To make FluffyApp better you can include anonymous system information when checki" +
                "ng for updates.";
            // 
            // checkBoxProfile
            // 
            this.checkBoxProfile.AutoSize = true;
            this.checkBoxProfile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxProfile.Location = new System.Drawing.Point(11, 47);
            this.checkBoxProfile.Name = "checkBoxProfile";
            this.checkBoxProfile.Size = new System.Drawing.Size(177, 20);
            this.checkBoxProfile.TabIndex = 3;
            this.checkBoxProfile.Text = "Include system information";
            this.checkBoxProfile.UseVisualStyleBackColor = true;
            this.checkBoxProfile.CheckedChanged += new System.EventHandler(this.checkBoxProfile_CheckedChanged);
            // 
            // FormOptionsUpdates
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 302);
            this.Controls.Add(this.groupBoxUpdates);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "FormOptionsUpdates";
            this.Text = "Updates";
            this.groupBoxUpdates.ResumeLayout(false);
            this.groupBoxUpdates.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.CheckBox checkBoxAuto;
        private System.Windows.Forms.Button buttonCheck;
        private System.Windows.Forms.GroupBox groupBoxUpdates;
        private System.Windows.Forms.CheckBox checkBoxProfile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelLastCheck;

    }
}
