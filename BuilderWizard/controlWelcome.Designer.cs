namespace BuilderWizard
{
    partial class controlWelcome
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
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioNewProject = new System.Windows.Forms.RadioButton();
            this.radioOpenProject = new System.Windows.Forms.RadioButton();
            this.textProjectFile = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.buttonQuickBuild = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(300, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Welcome! Please choose how to start your glossary";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioNewProject);
            this.groupBox1.Controls.Add(this.radioOpenProject);
            this.groupBox1.Controls.Add(this.textProjectFile);
            this.groupBox1.Controls.Add(this.buttonBrowse);
            this.groupBox1.Controls.Add(this.buttonQuickBuild);
            this.groupBox1.Location = new System.Drawing.Point(11, 26);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(415, 330);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Glossary project";
            // 
            // radioNewProject
            // 
            this.radioNewProject.AutoSize = true;
            this.radioNewProject.Checked = true;
            this.radioNewProject.Location = new System.Drawing.Point(15, 30);
            this.radioNewProject.Name = "radioNewProject";
            this.radioNewProject.Size = new System.Drawing.Size(170, 17);
            this.radioNewProject.TabIndex = 0;
            this.radioNewProject.TabStop = true;
            this.radioNewProject.Text = "Create a new glossary project";
            this.radioNewProject.UseVisualStyleBackColor = true;
            // 
            // radioOpenProject
            // 
            this.radioOpenProject.AutoSize = true;
            this.radioOpenProject.Location = new System.Drawing.Point(15, 62);
            this.radioOpenProject.Name = "radioOpenProject";
            this.radioOpenProject.Size = new System.Drawing.Size(300, 17);
            this.radioOpenProject.TabIndex = 1;
            this.radioOpenProject.Text = "Open an existing glossary project or glossary source file";
            this.radioOpenProject.UseVisualStyleBackColor = true;
            // 
            // textProjectFile
            // 
            this.textProjectFile.Location = new System.Drawing.Point(33, 88);
            this.textProjectFile.Name = "textProjectFile";
            this.textProjectFile.Size = new System.Drawing.Size(280, 20);
            this.textProjectFile.TabIndex = 2;
            this.textProjectFile.TextChanged += new System.EventHandler(this.textProjectFile_TextChanged);
            this.textProjectFile.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(319, 87);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(75, 22);
            this.buttonBrowse.TabIndex = 3;
            this.buttonBrowse.Text = "Browse...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // buttonQuickBuild
            // 
            this.buttonQuickBuild.Enabled = false;
            this.buttonQuickBuild.Location = new System.Drawing.Point(33, 122);
            this.buttonQuickBuild.Name = "buttonQuickBuild";
            this.buttonQuickBuild.Size = new System.Drawing.Size(94, 24);
            this.buttonQuickBuild.TabIndex = 4;
            this.buttonQuickBuild.Text = "Quick build";
            this.buttonQuickBuild.UseVisualStyleBackColor = true;
            this.buttonQuickBuild.Click += new System.EventHandler(this.buttonQuickBuild_Click);
            // 
            // controlWelcome
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Name = "controlWelcome";
            this.Size = new System.Drawing.Size(433, 356);
            this.Load += new System.EventHandler(this.controlWelcome_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioNewProject;
        private System.Windows.Forms.RadioButton radioOpenProject;
        private System.Windows.Forms.TextBox textProjectFile;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Button buttonQuickBuild;
    }
}
