namespace Uploadinator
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
            this.flowLayoutPanelTop = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanelItem = new System.Windows.Forms.FlowLayoutPanel();
            this.listViewItems = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAge = new System.Windows.Forms.ColumnHeader();
            this.labelStatus = new System.Windows.Forms.Label();
            this.textBoxRename = new System.Windows.Forms.TextBox();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonOpenMyCloudApp = new System.Windows.Forms.Button();
            this.buttonUpload = new System.Windows.Forms.Button();
            this.buttonCopyPrimary = new System.Windows.Forms.Button();
            this.buttonCopyDirect = new System.Windows.Forms.Button();
            this.buttonCopyDownload = new System.Windows.Forms.Button();
            this.buttonMakePublic = new System.Windows.Forms.Button();
            this.buttonMakePrivate = new System.Windows.Forms.Button();
            this.buttonViewInBrowser = new System.Windows.Forms.Button();
            this.buttonTrash = new System.Windows.Forms.Button();
            this.buttonRename = new System.Windows.Forms.Button();
            this.buttonMore = new System.Windows.Forms.Button();
            this.flowLayoutPanelTop.SuspendLayout();
            this.flowLayoutPanelItem.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanelTop
            // 
            this.flowLayoutPanelTop.AutoSize = true;
            this.flowLayoutPanelTop.Controls.Add(this.buttonRefresh);
            this.flowLayoutPanelTop.Controls.Add(this.buttonOpenMyCloudApp);
            this.flowLayoutPanelTop.Controls.Add(this.buttonUpload);
            this.flowLayoutPanelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanelTop.Name = "flowLayoutPanelTop";
            this.flowLayoutPanelTop.Padding = new System.Windows.Forms.Padding(6);
            this.flowLayoutPanelTop.TabIndex = 0;
            // 
            // flowLayoutPanelItem
            // 
            this.flowLayoutPanelItem.AutoSize = true;
            this.flowLayoutPanelItem.Controls.Add(this.buttonCopyPrimary);
            this.flowLayoutPanelItem.Controls.Add(this.buttonCopyDirect);
            this.flowLayoutPanelItem.Controls.Add(this.buttonCopyDownload);
            this.flowLayoutPanelItem.Controls.Add(this.buttonMakePublic);
            this.flowLayoutPanelItem.Controls.Add(this.buttonMakePrivate);
            this.flowLayoutPanelItem.Controls.Add(this.buttonViewInBrowser);
            this.flowLayoutPanelItem.Controls.Add(this.buttonTrash);
            this.flowLayoutPanelItem.Controls.Add(this.textBoxRename);
            this.flowLayoutPanelItem.Controls.Add(this.buttonRename);
            this.flowLayoutPanelItem.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanelItem.Name = "flowLayoutPanelItem";
            this.flowLayoutPanelItem.Padding = new System.Windows.Forms.Padding(6);
            this.flowLayoutPanelItem.TabIndex = 3;
            // 
            // listViewItems
            // 
            this.listViewItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderAge});
            this.listViewItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewItems.FullRowSelect = true;
            this.listViewItems.HideSelection = false;
            this.listViewItems.MultiSelect = false;
            this.listViewItems.Name = "listViewItems";
            this.listViewItems.TabIndex = 1;
            this.listViewItems.UseCompatibleStateImageBehavior = false;
            this.listViewItems.View = System.Windows.Forms.View.Details;
            this.listViewItems.SelectedIndexChanged += new System.EventHandler(this.listViewItems_SelectedIndexChanged);
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 240;
            // 
            // columnHeaderAge
            // 
            this.columnHeaderAge.Text = "Added";
            this.columnHeaderAge.Width = 140;
            // 
            // labelStatus
            // 
            this.labelStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelStatus.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Padding = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelStatus.Size = new System.Drawing.Size(416, 20);
            this.labelStatus.TabIndex = 4;
            // 
            // textBoxRename
            // 
            this.textBoxRename.Name = "textBoxRename";
            this.textBoxRename.Size = new System.Drawing.Size(180, 23);
            this.textBoxRename.TabIndex = 20;
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.AutoSize = true;
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.TabIndex = 1;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            // 
            // buttonOpenMyCloudApp
            // 
            this.buttonOpenMyCloudApp.AutoSize = true;
            this.buttonOpenMyCloudApp.Name = "buttonOpenMyCloudApp";
            this.buttonOpenMyCloudApp.TabIndex = 2;
            this.buttonOpenMyCloudApp.Text = "Open My CloudApp";
            this.buttonOpenMyCloudApp.UseVisualStyleBackColor = true;
            // 
            // buttonUpload
            // 
            this.buttonUpload.AutoSize = true;
            this.buttonUpload.Name = "buttonUpload";
            this.buttonUpload.TabIndex = 3;
            this.buttonUpload.Text = "Upload file...";
            this.buttonUpload.UseVisualStyleBackColor = true;
            // 
            // buttonCopyPrimary
            // 
            this.buttonCopyPrimary.AutoSize = true;
            this.buttonCopyPrimary.Name = "buttonCopyPrimary";
            this.buttonCopyPrimary.TabIndex = 4;
            this.buttonCopyPrimary.Text = "Copy share link";
            this.buttonCopyPrimary.UseVisualStyleBackColor = true;
            // 
            // buttonCopyDirect
            // 
            this.buttonCopyDirect.AutoSize = true;
            this.buttonCopyDirect.Name = "buttonCopyDirect";
            this.buttonCopyDirect.TabIndex = 5;
            this.buttonCopyDirect.Text = "Copy direct link";
            this.buttonCopyDirect.UseVisualStyleBackColor = true;
            // 
            // buttonCopyDownload
            // 
            this.buttonCopyDownload.AutoSize = true;
            this.buttonCopyDownload.Name = "buttonCopyDownload";
            this.buttonCopyDownload.TabIndex = 6;
            this.buttonCopyDownload.Text = "Copy download link";
            this.buttonCopyDownload.UseVisualStyleBackColor = true;
            // 
            // buttonMakePublic
            // 
            this.buttonMakePublic.AutoSize = true;
            this.buttonMakePublic.Name = "buttonMakePublic";
            this.buttonMakePublic.TabIndex = 7;
            this.buttonMakePublic.Text = "Make public";
            this.buttonMakePublic.UseVisualStyleBackColor = true;
            // 
            // buttonMakePrivate
            // 
            this.buttonMakePrivate.AutoSize = true;
            this.buttonMakePrivate.Name = "buttonMakePrivate";
            this.buttonMakePrivate.TabIndex = 8;
            this.buttonMakePrivate.Text = "Make private";
            this.buttonMakePrivate.UseVisualStyleBackColor = true;
            // 
            // buttonViewInBrowser
            // 
            this.buttonViewInBrowser.AutoSize = true;
            this.buttonViewInBrowser.Name = "buttonViewInBrowser";
            this.buttonViewInBrowser.TabIndex = 9;
            this.buttonViewInBrowser.Text = "View in browser";
            this.buttonViewInBrowser.UseVisualStyleBackColor = true;
            // 
            // buttonTrash
            // 
            this.buttonTrash.AutoSize = true;
            this.buttonTrash.Name = "buttonTrash";
            this.buttonTrash.TabIndex = 10;
            this.buttonTrash.Text = "Trash";
            this.buttonTrash.UseVisualStyleBackColor = true;
            // 
            // buttonRename
            // 
            this.buttonRename.AutoSize = true;
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.TabIndex = 11;
            this.buttonRename.Text = "Rename";
            this.buttonRename.UseVisualStyleBackColor = true;
            // 
            // buttonMore
            // 
            this.buttonMore.AutoSize = true;
            this.buttonMore.Name = "buttonMore";
            this.buttonMore.TabIndex = 12;
            this.buttonMore.Text = "Show more";
            this.buttonMore.UseVisualStyleBackColor = true;
            this.buttonMore.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonMore.Click += new System.EventHandler(this.buttonMore_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(416, 480);
            this.Controls.Add(this.listViewItems);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.buttonMore);
            this.Controls.Add(this.flowLayoutPanelItem);
            this.Controls.Add(this.flowLayoutPanelTop);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "FormMain";
            this.Text = "Items";
            this.flowLayoutPanelTop.ResumeLayout(false);
            this.flowLayoutPanelTop.PerformLayout();
            this.flowLayoutPanelItem.ResumeLayout(false);
            this.flowLayoutPanelItem.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelTop;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelItem;
        private System.Windows.Forms.ListView listViewItems;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderAge;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.TextBox textBoxRename;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Button buttonOpenMyCloudApp;
        private System.Windows.Forms.Button buttonUpload;
        private System.Windows.Forms.Button buttonCopyPrimary;
        private System.Windows.Forms.Button buttonCopyDirect;
        private System.Windows.Forms.Button buttonCopyDownload;
        private System.Windows.Forms.Button buttonMakePublic;
        private System.Windows.Forms.Button buttonMakePrivate;
        private System.Windows.Forms.Button buttonViewInBrowser;
        private System.Windows.Forms.Button buttonTrash;
        private System.Windows.Forms.Button buttonRename;
        private System.Windows.Forms.Button buttonMore;
    }
}
