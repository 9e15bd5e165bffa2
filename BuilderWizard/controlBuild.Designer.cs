namespace BuilderWizard
{
    partial class controlBuild
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(controlBuild));
            this.progressBuild = new System.Windows.Forms.ProgressBar();
            this.buttonBrowseProject = new System.Windows.Forms.Button();
            this.textProjectFile = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonBrowseOutput = new System.Windows.Forms.Button();
            this.textOutputFile = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.labelGlossaryName = new System.Windows.Forms.Label();
            this.labelDataSource = new System.Windows.Forms.Label();
            this.backgroundBuild = new System.ComponentModel.BackgroundWorker();
            this.labelBuildState = new System.Windows.Forms.Label();
            this.textLog = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.pictureGlossIcon = new System.Windows.Forms.PictureBox();
            this.toolGlossary = new System.Windows.Forms.ToolTip(this.components);
            this.toolProject = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureGlossIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBuild
            // 
            this.progressBuild.Location = new System.Drawing.Point(9, 339);
            this.progressBuild.Name = "progressBuild";
            this.progressBuild.Size = new System.Drawing.Size(416, 14);
            this.progressBuild.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBuild.TabIndex = 102;
            this.progressBuild.Visible = false;
            // 
            // buttonBrowseProject
            // 
            this.buttonBrowseProject.Location = new System.Drawing.Point(291, 296);
            this.buttonBrowseProject.Name = "buttonBrowseProject";
            this.buttonBrowseProject.Size = new System.Drawing.Size(68, 21);
            this.buttonBrowseProject.TabIndex = 3;
            this.buttonBrowseProject.Text = "Browse ...";
            this.buttonBrowseProject.UseVisualStyleBackColor = true;
            this.buttonBrowseProject.Click += new System.EventHandler(this.buttonBrowseProject_Click);
            // 
            // textProjectFile
            // 
            this.textProjectFile.Location = new System.Drawing.Point(9, 296);
            this.textProjectFile.Name = "textProjectFile";
            this.textProjectFile.Size = new System.Drawing.Size(276, 20);
            this.textProjectFile.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(6, 277);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(144, 16);
            this.label4.TabIndex = 99;
            this.label4.Text = "*Save glossary project";
            this.toolProject.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(19, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(109, 13);
            this.label3.TabIndex = 97;
            this.label3.Text = "Glossary data source:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(6, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(294, 16);
            this.label1.TabIndex = 95;
            this.label1.Text = "You are now ready to build your glossary:";
            // 
            // buttonBrowseOutput
            // 
            this.buttonBrowseOutput.Location = new System.Drawing.Point(291, 246);
            this.buttonBrowseOutput.Name = "buttonBrowseOutput";
            this.buttonBrowseOutput.Size = new System.Drawing.Size(68, 21);
            this.buttonBrowseOutput.TabIndex = 1;
            this.buttonBrowseOutput.Text = "Browse ...";
            this.buttonBrowseOutput.UseVisualStyleBackColor = true;
            this.buttonBrowseOutput.Click += new System.EventHandler(this.buttonBrowseOutput_Click);
            // 
            // textOutputFile
            // 
            this.textOutputFile.Location = new System.Drawing.Point(9, 246);
            this.textOutputFile.Name = "textOutputFile";
            this.textOutputFile.Size = new System.Drawing.Size(276, 20);
            this.textOutputFile.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(6, 227);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(126, 16);
            this.label5.TabIndex = 92;
            this.label5.Text = "*Output glossary file";
            this.toolGlossary.SetToolTip(this.label5, "Defines where the glossary file is saved.\r\nThis file can later be installed on the client or distributed throughout the organization");
            // 
            // labelGlossaryName
            // 
            this.labelGlossaryName.AutoSize = true;
            this.labelGlossaryName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.labelGlossaryName.Location = new System.Drawing.Point(44, 34);
            this.labelGlossaryName.Name = "labelGlossaryName";
            this.labelGlossaryName.Size = new System.Drawing.Size(51, 13);
            this.labelGlossaryName.TabIndex = 103;
            this.labelGlossaryName.Text = "<name>";
            // 
            // labelDataSource
            // 
            this.labelDataSource.AutoSize = true;
            this.labelDataSource.Location = new System.Drawing.Point(131, 56);
            this.labelDataSource.Name = "labelDataSource";
            this.labelDataSource.Size = new System.Drawing.Size(39, 13);
            this.labelDataSource.TabIndex = 104;
            this.labelDataSource.Text = "<type>";
            // 
            // backgroundBuild
            // 
            this.backgroundBuild.WorkerReportsProgress = true;
            this.backgroundBuild.WorkerSupportsCancellation = true;
            this.backgroundBuild.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundBuild_DoWork);
            this.backgroundBuild.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundBuild_RunWorkerCompleted);
            this.backgroundBuild.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundBuild_ProgressChanged);
            // 
            // labelBuildState
            // 
            this.labelBuildState.AutoSize = true;
            this.labelBuildState.Location = new System.Drawing.Point(6, 323);
            this.labelBuildState.Name = "labelBuildState";
            this.labelBuildState.Size = new System.Drawing.Size(79, 13);
            this.labelBuildState.TabIndex = 105;
            this.labelBuildState.Text = "Build progress: ";
            this.labelBuildState.Visible = false;
            // 
            // textLog
            // 
            this.textLog.AcceptsReturn = true;
            this.textLog.BackColor = System.Drawing.SystemColors.Window;
            this.textLog.Location = new System.Drawing.Point(7, 100);
            this.textLog.Multiline = true;
            this.textLog.Name = "textLog";
            this.textLog.ReadOnly = true;
            this.textLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textLog.Size = new System.Drawing.Size(352, 116);
            this.textLog.TabIndex = 106;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 84);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(47, 13);
            this.label6.TabIndex = 107;
            this.label6.Text = "Build log";
            // 
            // pictureGlossIcon
            // 
            this.pictureGlossIcon.Location = new System.Drawing.Point(22, 31);
            this.pictureGlossIcon.Name = "pictureGlossIcon";
            this.pictureGlossIcon.Size = new System.Drawing.Size(16, 16);
            this.pictureGlossIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureGlossIcon.TabIndex = 108;
            this.pictureGlossIcon.TabStop = false;
            // 
            // toolGlossary
            // 
            this.toolGlossary.AutomaticDelay = 0;
            this.toolGlossary.AutoPopDelay = 5000;
            this.toolGlossary.InitialDelay = 0;
            this.toolGlossary.IsBalloon = true;
            this.toolGlossary.ReshowDelay = 0;
            this.toolGlossary.ShowAlways = true;
            // 
            // toolProject
            // 
            this.toolProject.AutomaticDelay = 0;
            this.toolProject.AutoPopDelay = 5000;
            this.toolProject.InitialDelay = 0;
            this.toolProject.IsBalloon = true;
            this.toolProject.ReshowDelay = 0;
            this.toolProject.ShowAlways = true;
            // 
            // controlBuild
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureGlossIcon);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textLog);
            this.Controls.Add(this.labelBuildState);
            this.Controls.Add(this.labelDataSource);
            this.Controls.Add(this.labelGlossaryName);
            this.Controls.Add(this.progressBuild);
            this.Controls.Add(this.buttonBrowseProject);
            this.Controls.Add(this.textProjectFile);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonBrowseOutput);
            this.Controls.Add(this.textOutputFile);
            this.Controls.Add(this.label5);
            this.Name = "controlBuild";
            this.Size = new System.Drawing.Size(433, 356);
            this.Load += new System.EventHandler(this.controlBuild_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureGlossIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBuild;
        private System.Windows.Forms.Button buttonBrowseProject;
        private System.Windows.Forms.TextBox textProjectFile;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonBrowseOutput;
        private System.Windows.Forms.TextBox textOutputFile;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label labelGlossaryName;
        private System.ComponentModel.BackgroundWorker backgroundBuild;
        private System.Windows.Forms.Label labelBuildState;
        private System.Windows.Forms.TextBox textLog;
        private System.Windows.Forms.Label labelDataSource;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PictureBox pictureGlossIcon;
        private System.Windows.Forms.ToolTip toolProject;
        private System.Windows.Forms.ToolTip toolGlossary;
    }
}
