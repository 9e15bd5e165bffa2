namespace BuilderWizard
{
    partial class ControlTableTermFields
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlTableTermFields));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboTerm = new System.Windows.Forms.ComboBox();
            this.listAlternates = new System.Windows.Forms.ListBox();
            this.listDefinitions = new System.Windows.Forms.ListBox();
            this.buttonAlternates = new System.Windows.Forms.Button();
            this.buttonDefinitions = new System.Windows.Forms.Button();
            this.panelTableSource = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textOther = new System.Windows.Forms.TextBox();
            this.checkOther = new System.Windows.Forms.CheckBox();
            this.checkSemicolon = new System.Windows.Forms.CheckBox();
            this.checkComma = new System.Windows.Forms.CheckBox();
            this.checkSpace = new System.Windows.Forms.CheckBox();
            this.checkUseDelimiters = new System.Windows.Forms.CheckBox();
            this.buttonDown = new System.Windows.Forms.Button();
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonAdvanced = new System.Windows.Forms.Button();
            this.toolTerm = new System.Windows.Forms.ToolTip(this.components);
            this.toolAlternate = new System.Windows.Forms.ToolTip(this.components);
            this.toolDefinition = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 83);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "*Term column";
            this.toolTerm.SetToolTip(this.label1, "Term is a word or a string which users want to get information about. \r\nWhen such term is searched, the definition column value will be retrieved");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 150);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(91, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Alternate columns";
            this.toolAlternate.SetToolTip(this.label2, "Each term can have many alternate forms. \r\nWhen an alternate value is searched, it will return the corresponding term and definition");
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 233);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(97, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "*Definition columns";
            this.toolDefinition.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // comboTerm
            // 
            this.comboTerm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboTerm.FormattingEnabled = true;
            this.comboTerm.Location = new System.Drawing.Point(134, 80);
            this.comboTerm.Name = "comboTerm";
            this.comboTerm.Size = new System.Drawing.Size(239, 21);
            this.comboTerm.TabIndex = 0;
            // 
            // listAlternates
            // 
            this.listAlternates.FormattingEnabled = true;
            this.listAlternates.Location = new System.Drawing.Point(134, 150);
            this.listAlternates.Name = "listAlternates";
            this.listAlternates.Size = new System.Drawing.Size(239, 56);
            this.listAlternates.TabIndex = 7;
            // 
            // listDefinitions
            // 
            this.listDefinitions.FormattingEnabled = true;
            this.listDefinitions.Location = new System.Drawing.Point(134, 233);
            this.listDefinitions.Name = "listDefinitions";
            this.listDefinitions.Size = new System.Drawing.Size(239, 56);
            this.listDefinitions.TabIndex = 9;
            this.listDefinitions.SelectedIndexChanged += new System.EventHandler(this.listDefinitions_SelectedIndexChanged);
            // 
            // buttonAlternates
            // 
            this.buttonAlternates.Location = new System.Drawing.Point(298, 208);
            this.buttonAlternates.Name = "buttonAlternates";
            this.buttonAlternates.Size = new System.Drawing.Size(75, 22);
            this.buttonAlternates.TabIndex = 8;
            this.buttonAlternates.Text = "Add...";
            this.buttonAlternates.UseVisualStyleBackColor = true;
            this.buttonAlternates.Click += new System.EventHandler(this.buttonAlternates_Click);
            // 
            // buttonDefinitions
            // 
            this.buttonDefinitions.Location = new System.Drawing.Point(298, 295);
            this.buttonDefinitions.Name = "buttonDefinitions";
            this.buttonDefinitions.Size = new System.Drawing.Size(75, 22);
            this.buttonDefinitions.TabIndex = 10;
            this.buttonDefinitions.Text = "Change...";
            this.buttonDefinitions.UseVisualStyleBackColor = true;
            this.buttonDefinitions.Click += new System.EventHandler(this.buttonDefinitions_Click);
            // 
            // panelTableSource
            // 
            this.panelTableSource.Location = new System.Drawing.Point(6, 18);
            this.panelTableSource.Name = "panelTableSource";
            this.panelTableSource.Size = new System.Drawing.Size(421, 56);
            this.panelTableSource.TabIndex = 13;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textOther);
            this.groupBox1.Controls.Add(this.checkOther);
            this.groupBox1.Controls.Add(this.checkSemicolon);
            this.groupBox1.Controls.Add(this.checkComma);
            this.groupBox1.Controls.Add(this.checkSpace);
            this.groupBox1.Controls.Add(this.checkUseDelimiters);
            this.groupBox1.Controls.Add(this.buttonDown);
            this.groupBox1.Controls.Add(this.buttonUp);
            this.groupBox1.Controls.Add(this.buttonAdvanced);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.panelTableSource);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.buttonDefinitions);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.buttonAlternates);
            this.groupBox1.Controls.Add(this.comboTerm);
            this.groupBox1.Controls.Add(this.listDefinitions);
            this.groupBox1.Controls.Add(this.listAlternates);
            this.groupBox1.Location = new System.Drawing.Point(3, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(430, 352);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Table data definition";
            // 
            // textOther
            // 
            this.textOther.Enabled = false;
            this.textOther.Location = new System.Drawing.Point(347, 124);
            this.textOther.MaxLength = 1;
            this.textOther.Name = "textOther";
            this.textOther.Size = new System.Drawing.Size(26, 20);
            this.textOther.TabIndex = 6;
            this.textOther.TextChanged += new System.EventHandler(this.textOther_TextChanged);
            // 
            // checkOther
            // 
            this.checkOther.AutoSize = true;
            this.checkOther.Enabled = false;
            this.checkOther.Location = new System.Drawing.Point(297, 126);
            this.checkOther.Name = "checkOther";
            this.checkOther.Size = new System.Drawing.Size(55, 17);
            this.checkOther.TabIndex = 5;
            this.checkOther.Text = "Other:";
            this.checkOther.UseVisualStyleBackColor = true;
            this.checkOther.CheckedChanged += new System.EventHandler(this.checkOther_CheckedChanged);
            // 
            // checkSemicolon
            // 
            this.checkSemicolon.AutoSize = true;
            this.checkSemicolon.Enabled = false;
            this.checkSemicolon.Location = new System.Drawing.Point(198, 127);
            this.checkSemicolon.Name = "checkSemicolon";
            this.checkSemicolon.Size = new System.Drawing.Size(75, 17);
            this.checkSemicolon.TabIndex = 4;
            this.checkSemicolon.Text = "Semicolon";
            this.checkSemicolon.UseVisualStyleBackColor = true;
            // 
            // checkComma
            // 
            this.checkComma.AutoSize = true;
            this.checkComma.Enabled = false;
            this.checkComma.Location = new System.Drawing.Point(107, 127);
            this.checkComma.Name = "checkComma";
            this.checkComma.Size = new System.Drawing.Size(61, 17);
            this.checkComma.TabIndex = 3;
            this.checkComma.Text = "Comma";
            this.checkComma.UseVisualStyleBackColor = true;
            // 
            // checkSpace
            // 
            this.checkSpace.AutoSize = true;
            this.checkSpace.Enabled = false;
            this.checkSpace.Location = new System.Drawing.Point(26, 127);
            this.checkSpace.Name = "checkSpace";
            this.checkSpace.Size = new System.Drawing.Size(57, 17);
            this.checkSpace.TabIndex = 2;
            this.checkSpace.Text = "Space";
            this.checkSpace.UseVisualStyleBackColor = true;
            // 
            // checkUseDelimiters
            // 
            this.checkUseDelimiters.AutoSize = true;
            this.checkUseDelimiters.Location = new System.Drawing.Point(6, 107);
            this.checkUseDelimiters.Name = "checkUseDelimiters";
            this.checkUseDelimiters.Size = new System.Drawing.Size(337, 17);
            this.checkUseDelimiters.TabIndex = 1;
            this.checkUseDelimiters.Text = "Split term column into alternate terms using the following delimiters:";
            this.checkUseDelimiters.UseVisualStyleBackColor = true;
            this.checkUseDelimiters.CheckedChanged += new System.EventHandler(this.checkUseDelimiters_CheckedChanged);
            // 
            // buttonDown
            // 
            this.buttonDown.Enabled = false;
            this.buttonDown.Image = ((System.Drawing.Image)(resources.GetObject("buttonDown.Image")));
            this.buttonDown.Location = new System.Drawing.Point(374, 261);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new System.Drawing.Size(23, 23);
            this.buttonDown.TabIndex = 12;
            this.buttonDown.UseVisualStyleBackColor = true;
            this.buttonDown.Click += new System.EventHandler(this.MoveDefinition);
            // 
            // buttonUp
            // 
            this.buttonUp.Enabled = false;
            this.buttonUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonUp.Image")));
            this.buttonUp.Location = new System.Drawing.Point(374, 238);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(23, 23);
            this.buttonUp.TabIndex = 11;
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new System.EventHandler(this.MoveDefinition);
            // 
            // buttonAdvanced
            // 
            this.buttonAdvanced.Location = new System.Drawing.Point(300, 326);
            this.buttonAdvanced.Name = "buttonAdvanced";
            this.buttonAdvanced.Size = new System.Drawing.Size(127, 23);
            this.buttonAdvanced.TabIndex = 14;
            this.buttonAdvanced.Text = "Advanced styling...";
            this.buttonAdvanced.UseVisualStyleBackColor = true;
            this.buttonAdvanced.Click += new System.EventHandler(this.buttonAdvanced_Click);
            // 
            // toolTerm
            // 
            this.toolTerm.AutomaticDelay = 0;
            this.toolTerm.AutoPopDelay = 5000;
            this.toolTerm.InitialDelay = 0;
            this.toolTerm.IsBalloon = true;
            this.toolTerm.ReshowDelay = 0;
            this.toolTerm.ShowAlways = true;
            // 
            // toolAlternate
            // 
            this.toolAlternate.AutomaticDelay = 0;
            this.toolAlternate.AutoPopDelay = 5000;
            this.toolAlternate.InitialDelay = 0;
            this.toolAlternate.IsBalloon = true;
            this.toolAlternate.ReshowDelay = 0;
            this.toolAlternate.ShowAlways = true;
            // 
            // toolDefinition
            // 
            this.toolDefinition.AutomaticDelay = 0;
            this.toolDefinition.AutoPopDelay = 5000;
            this.toolDefinition.InitialDelay = 0;
            this.toolDefinition.IsBalloon = true;
            this.toolDefinition.ReshowDelay = 0;
            this.toolDefinition.ShowAlways = true;
            // 
            // ControlTableTermFields
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "ControlTableTermFields";
            this.Size = new System.Drawing.Size(433, 356);
            this.Load += new System.EventHandler(this.ControlTableTermFields_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboTerm;
        private System.Windows.Forms.ListBox listAlternates;
        private System.Windows.Forms.ListBox listDefinitions;
        private System.Windows.Forms.Button buttonAlternates;
        private System.Windows.Forms.Button buttonDefinitions;
        private System.Windows.Forms.Panel panelTableSource;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonAdvanced;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.ToolTip toolTerm;
        private System.Windows.Forms.ToolTip toolAlternate;
        private System.Windows.Forms.ToolTip toolDefinition;
        private System.Windows.Forms.CheckBox checkUseDelimiters;
        private System.Windows.Forms.CheckBox checkOther;
        private System.Windows.Forms.CheckBox checkSemicolon;
        private System.Windows.Forms.CheckBox checkComma;
        private System.Windows.Forms.CheckBox checkSpace;
        private System.Windows.Forms.TextBox textOther;
    }
}
