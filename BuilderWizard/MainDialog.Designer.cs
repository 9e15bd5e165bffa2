namespace BuilderWizard
{
    public partial class MainDialog
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureMain;
        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.LinkLabel linkOnlineHelp;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.Button buttonPreview;
        private System.Windows.Forms.Label labelVersion;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainDialog));
            this.pictureMain = new System.Windows.Forms.PictureBox();
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.linkOnlineHelp = new System.Windows.Forms.LinkLabel();
            this.panelContent = new System.Windows.Forms.Panel();
            this.buttonPreview = new System.Windows.Forms.Button();
            this.labelVersion = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureMain)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureMain
            // 
            this.pictureMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureMain.Image = ((System.Drawing.Image)(resources.GetObject("pictureMain.Image")));
            this.pictureMain.Location = new System.Drawing.Point(3, 9);
            this.pictureMain.Name = "pictureMain";
            this.pictureMain.Size = new System.Drawing.Size(133, 356);
            this.pictureMain.TabIndex = 96;
            this.pictureMain.TabStop = false;
            // 
            // buttonBack
            // 
            this.buttonBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBack.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonBack.Enabled = false;
            this.buttonBack.Location = new System.Drawing.Point(374, 377);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(94, 24);
            this.buttonBack.TabIndex = 1;
            this.buttonBack.Text = "<- Bac&k";
            this.buttonBack.UseVisualStyleBackColor = true;
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNext.Location = new System.Drawing.Point(474, 377);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(94, 24);
            this.buttonNext.TabIndex = 0;
            this.buttonNext.Text = "&Next ->";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // linkOnlineHelp
            // 
            this.linkOnlineHelp.AutoSize = true;
            this.linkOnlineHelp.Location = new System.Drawing.Point(0, 382);
            this.linkOnlineHelp.Name = "linkOnlineHelp";
            this.linkOnlineHelp.Size = new System.Drawing.Size(29, 13);
            this.linkOnlineHelp.TabIndex = 3;
            this.linkOnlineHelp.TabStop = true;
            this.linkOnlineHelp.Text = "Help";
            this.linkOnlineHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkOnlineHelp_LinkClicked);
            // 
            // panelContent
            // 
            this.panelContent.Location = new System.Drawing.Point(134, 9);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(433, 356);
            this.panelContent.TabIndex = 4;
            // 
            // buttonPreview
            // 
            this.buttonPreview.Enabled = false;
            this.buttonPreview.Image = ((System.Drawing.Image)(resources.GetObject("buttonPreview.Image")));
            this.buttonPreview.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonPreview.Location = new System.Drawing.Point(221, 377);
            this.buttonPreview.Name = "buttonPreview";
            this.buttonPreview.Size = new System.Drawing.Size(94, 24);
            this.buttonPreview.TabIndex = 2;
            this.buttonPreview.Text = "&Preview ...";
            this.buttonPreview.UseVisualStyleBackColor = true;
            this.buttonPreview.Click += new System.EventHandler(this.buttonPreview_Click);
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new System.Drawing.Point(49, 382);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(87, 13);
            this.labelVersion.TabIndex = 157;
            this.labelVersion.Text = "Version 3.1.0 (r8)";
            // 
            // MainDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(570, 404);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.buttonPreview);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.linkOnlineHelp);
            this.Controls.Add(this.pictureMain);
            this.Controls.Add(this.buttonBack);
            this.Controls.Add(this.buttonNext);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(576, 436);
            this.MinimumSize = new System.Drawing.Size(576, 436);
            this.Name = "MainDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Valrolio Glossary Builder - Welcome";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainDialog_FormClosing);
            this.Load += new System.EventHandler(this.MainDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureMain)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
