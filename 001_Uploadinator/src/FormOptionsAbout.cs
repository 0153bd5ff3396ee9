using System;
using System.Text;
using Uploadinator.Properties;

namespace Uploadinator
{
    public class FormOptionsAbout : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.LinkLabel linkLabelCopyright;
        private System.Windows.Forms.LinkLabel linkLabelSupport;
        private System.Windows.Forms.LinkLabel linkLabelTwitter;
        private System.Windows.Forms.LinkLabel linkLabelThanks;
        private System.Windows.Forms.LinkLabel linkLabelDonate;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button button1;

        /// <summary>
        /// The designer's components container is null when no components were registered, hence
        /// the check.
        /// </summary>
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
        /// This method is required for Windows Form designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOptionsAbout));
            this.linkLabelTwitter = new System.Windows.Forms.LinkLabel();
            this.linkLabelDonate = new System.Windows.Forms.LinkLabel();
            this.linkLabelSupport = new System.Windows.Forms.LinkLabel();
            this.linkLabelCopyright = new System.Windows.Forms.LinkLabel();
            this.linkLabelThanks = new System.Windows.Forms.LinkLabel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // linkLabelTwitter
            // 
            this.linkLabelTwitter.AutoSize = true;
            this.linkLabelTwitter.LinkArea = new System.Windows.Forms.LinkArea(9, 28);
            this.linkLabelTwitter.Location = new System.Drawing.Point(9, 124);
            this.linkLabelTwitter.Name = "linkLabelTwitter";
            this.linkLabelTwitter.Size = new System.Drawing.Size(198, 21);
            this.linkLabelTwitter.TabIndex = 11;
            this.linkLabelTwitter.TabStop = true;
            this.linkLabelTwitter.Text = "Twitter: http://twitter.com/fluffyapp";
            this.linkLabelTwitter.UseCompatibleTextRendering = true;
            this.linkLabelTwitter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelTwitter_LinkClicked);
            // 
            // linkLabelDonate
            // 
            this.linkLabelDonate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelDonate.AutoSize = true;
            this.linkLabelDonate.LinkArea = new System.Windows.Forms.LinkArea(16, 8);
            this.linkLabelDonate.Location = new System.Drawing.Point(5, 70);
            this.linkLabelDonate.MinimumSize = new System.Drawing.Size(385, 0);
            this.linkLabelDonate.Name = "linkLabelDonate";
            this.linkLabelDonate.Size = new System.Drawing.Size(385, 21);
            this.linkLabelDonate.TabIndex = 10;
            this.linkLabelDonate.TabStop = true;
            this.linkLabelDonate.Text = "Please consider donating if you like FluffyApp! :)";
            this.linkLabelDonate.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.linkLabelDonate.UseCompatibleTextRendering = true;
            this.linkLabelDonate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDonate_LinkClicked);
            // 
            // linkLabelSupport
            // 
            this.linkLabelSupport.AutoSize = true;
            this.linkLabelSupport.LinkArea = new System.Windows.Forms.LinkArea(9, 28);
            this.linkLabelSupport.Location = new System.Drawing.Point(9, 106);
            this.linkLabelSupport.Name = "linkLabelSupport";
            this.linkLabelSupport.Size = new System.Drawing.Size(211, 21);
            this.linkLabelSupport.TabIndex = 8;
            this.linkLabelSupport.TabStop = true;
            this.linkLabelSupport.Text = "Support: http://app-site.example/help";
            this.linkLabelSupport.UseCompatibleTextRendering = true;
            this.linkLabelSupport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelSupport_LinkClicked);
            // 
            // linkLabelCopyright
            // 
            this.linkLabelCopyright.AutoSize = true;
            this.linkLabelCopyright.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.linkLabelCopyright.Location = new System.Drawing.Point(9, 24);
            this.linkLabelCopyright.Name = "linkLabelCopyright";
            this.linkLabelCopyright.Size = new System.Drawing.Size(334, 30);
            this.linkLabelCopyright.TabIndex = 6;
            this.linkLabelCopyright.Text = "{FullName} \"Since true for n=1, n=k, n=k+42 then something\"\r\nCopyright © Richard " +
                "Wang 2010-2011";
            this.linkLabelCopyright.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelCopyright_LinkClicked);
            // 
            // linkLabelThanks
            // 
            this.linkLabelThanks.AutoSize = true;
            this.linkLabelThanks.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.linkLabelThanks.LinkArea = new System.Windows.Forms.LinkArea(328, 1);
            this.linkLabelThanks.Location = new System.Drawing.Point(9, 153);
            this.linkLabelThanks.MaximumSize = new System.Drawing.Size(385, 0);
            this.linkLabelThanks.Name = "linkLabelThanks";
            this.linkLabelThanks.Size = new System.Drawing.Size(385, 308);
            this.linkLabelThanks.TabIndex = 12;
            this.linkLabelThanks.Text = resources.GetString("linkLabelThanks.Text");
            this.linkLabelThanks.UseCompatibleTextRendering = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.linkLabelCopyright);
            this.groupBox1.Controls.Add(this.linkLabelTwitter);
            this.groupBox1.Controls.Add(this.linkLabelDonate);
            this.groupBox1.Controls.Add(this.linkLabelSupport);
            this.groupBox1.Controls.Add(this.linkLabelThanks);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(401, 245);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "About";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.button1);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(0, 245);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(401, 54);
            this.groupBox2.TabIndex = 14;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Test stuff";
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button1.Location = new System.Drawing.Point(12, 20);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(377, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Big shiny restart button";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FormOptionsAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(401, 302);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "FormOptionsAbout";
            this.Text = "About";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public FormOptionsAbout()
        {
            InitializeComponent();

            // This must run before the link area is computed, because substituting the name shifts
            // where the author's name falls in the text.
            linkLabelCopyright.Text = linkLabelCopyright.Text.Replace("{FullName}", Program.FullName);
            // The designer left an empty link area, so the label has no link until this line.
            // IndexOf takes the first occurrence of the name, and the area's length is the name's
            // length.
            linkLabelCopyright.LinkArea = new System.Windows.Forms.LinkArea(linkLabelCopyright.Text.IndexOf("Richard Wang"), "Richard Wang".Length);

            // Only the size changes, to 12 points. The font family comes from the designer's font,
            // and the two-argument constructor uses the regular style.
            linkLabelDonate.Font = new System.Drawing.Font(linkLabelDonate.Font.FontFamily, 12);
        }

        private void linkLabelCopyright_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            OpenWebsite.Author();
        }

        private void linkLabelSupport_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            OpenWebsite.Support();
        }

        private void linkLabelTwitter_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            OpenWebsite.FluffyAppTwitter();
        }

        private void linkLabelDonate_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            OpenWebsite.Donate();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The test button restarts the whole program.
            Program.Restart();
        }
    }
}
