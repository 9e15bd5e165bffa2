namespace BuilderWizard
{
    partial class DialogAdvancedStyling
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogAdvancedStyling));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonPreview = new System.Windows.Forms.Button();
            this.textTemplate = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.radioCustomTemplate = new System.Windows.Forms.RadioButton();
            this.checkHTML = new System.Windows.Forms.CheckBox();
            this.checkShowNames = new System.Windows.Forms.CheckBox();
            this.checkNewLine = new System.Windows.Forms.CheckBox();
            this.toolNewLine = new System.Windows.Forms.ToolTip(this.components);
            this.toolShowNames = new System.Windows.Forms.ToolTip(this.components);
            this.toolUseHTML = new System.Windows.Forms.ToolTip(this.components);
            this.toolTemplate = new System.Windows.Forms.ToolTip(this.components);
            // VS is not able to remember the order of these radioboxes
            var radioDefaultTemplate = new System.Windows.Forms.RadioButton(); // please place here so it shows up correctly in designer
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioDefaultTemplate
            // 
            radioDefaultTemplate.AutoSize = true;
            radioDefaultTemplate.Checked = true;
            radioDefaultTemplate.Location = new System.Drawing.Point(6, 20);
            radioDefaultTemplate.Name = "radioDefaultTemplate";
            radioDefaultTemplate.Size = new System.Drawing.Size(119, 17);
            radioDefaultTemplate.TabIndex = 1;
            radioDefaultTemplate.TabStop = true;
            radioDefaultTemplate.Text = "Use simple template";
            radioDefaultTemplate.UseVisualStyleBackColor = true;
            radioDefaultTemplate.CheckedChanged += new System.EventHandler(radioDefaultTemplate_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonPreview);
            this.groupBox1.Controls.Add(this.textTemplate);
            this.groupBox1.Controls.Add(this.buttonOK);
            this.groupBox1.Controls.Add(this.buttonCancel);
            this.groupBox1.Controls.Add(this.radioCustomTemplate);
            this.groupBox1.Controls.Add(this.checkHTML);
            this.groupBox1.Controls.Add(this.checkShowNames);
            this.groupBox1.Controls.Add(this.checkNewLine);
            this.groupBox1.Controls.Add(radioDefaultTemplate);
            this.groupBox1.Location = new System.Drawing.Point(-1, -8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(420, 450);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // buttonPreview
            // 
            this.buttonPreview.Enabled = false;
            this.buttonPreview.Image = ((System.Drawing.Image)(resources.GetObject("buttonPreview.Image")));
            this.buttonPreview.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonPreview.Location = new System.Drawing.Point(129, 420);
            this.buttonPreview.Name = "buttonPreview";
            this.buttonPreview.Size = new System.Drawing.Size(94, 23);
            this.buttonPreview.TabIndex = 7;
            this.buttonPreview.Text = "&Preview ...";
            this.buttonPreview.UseVisualStyleBackColor = true;
            this.buttonPreview.Click += new System.EventHandler(this.buttonPreview_Click);
            // 
            // textTemplate
            // 
            this.textTemplate.Enabled = false;
            this.textTemplate.Location = new System.Drawing.Point(6, 140);
            this.textTemplate.Multiline = true;
            this.textTemplate.Name = "textTemplate";
            this.textTemplate.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textTemplate.Size = new System.Drawing.Size(405, 274);
            this.textTemplate.TabIndex = 6;
            this.textTemplate.TextChanged += new System.EventHandler(this.textTemplate_TextChanged);
            this.textTemplate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textTemplate_KeyPress);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(255, 420);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 8;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(336, 420);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // radioCustomTemplate
            // 
            this.radioCustomTemplate.AutoSize = true;
            this.radioCustomTemplate.Location = new System.Drawing.Point(6, 113);
            this.radioCustomTemplate.Name = "radioCustomTemplate";
            this.radioCustomTemplate.Size = new System.Drawing.Size(182, 17);
            this.radioCustomTemplate.TabIndex = 5;
            this.radioCustomTemplate.TabStop = true;
            this.radioCustomTemplate.Text = "Use the following HTML template";
            this.toolTemplate.SetToolTip(this.radioCustomTemplate, "This option allows you to organize the result columns in any way supported by HTML styling. \r\nThe tag <bab:FieldValue Name=\"ColumnName\" Format=\"HTML\"/> \r\nwill be replaced with the actual column value");
            this.radioCustomTemplate.UseVisualStyleBackColor = true;
            // 
            // checkHTML
            // 
            this.checkHTML.AutoSize = true;
            this.checkHTML.Location = new System.Drawing.Point(25, 89);
            this.checkHTML.Name = "checkHTML";
            this.checkHTML.Size = new System.Drawing.Size(112, 17);
            this.checkHTML.TabIndex = 4;
            this.checkHTML.Text = "Use HTML values";
            this.toolUseHTML.SetToolTip(this.checkHTML, "When selected, HTML characters such as “<” will be treated as HTML. \r\nIf the HTML" +
                    " tag is invalid, the result will not appear");
            this.checkHTML.UseVisualStyleBackColor = true;
            this.checkHTML.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkShowNames
            // 
            this.checkShowNames.AutoSize = true;
            this.checkShowNames.Checked = true;
            this.checkShowNames.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkShowNames.Location = new System.Drawing.Point(25, 66);
            this.checkShowNames.Name = "checkShowNames";
            this.checkShowNames.Size = new System.Drawing.Size(180, 17);
            this.checkShowNames.TabIndex = 3;
            this.checkShowNames.Text = "Show column names in definition";
            this.toolShowNames.SetToolTip(this.checkShowNames, "Determines if the column name is shown above the definition value");
            this.checkShowNames.UseVisualStyleBackColor = true;
            this.checkShowNames.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkNewLine
            // 
            this.checkNewLine.AutoSize = true;
            this.checkNewLine.Checked = true;
            this.checkNewLine.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkNewLine.Location = new System.Drawing.Point(25, 43);
            this.checkNewLine.Name = "checkNewLine";
            this.checkNewLine.Size = new System.Drawing.Size(198, 17);
            this.checkNewLine.TabIndex = 2;
            this.checkNewLine.Text = "New line between definition columns";
            this.toolNewLine.SetToolTip(this.checkNewLine, "Determines if new lines are inserted between definition columns in results");
            this.checkNewLine.UseVisualStyleBackColor = true;
            this.checkNewLine.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // toolNewLine
            // 
            this.toolNewLine.AutomaticDelay = 0;
            this.toolNewLine.AutoPopDelay = 5000;
            this.toolNewLine.InitialDelay = 0;
            this.toolNewLine.IsBalloon = true;
            this.toolNewLine.ReshowDelay = 0;
            this.toolNewLine.ShowAlways = true;
            // 
            // toolShowNames
            // 
            this.toolShowNames.AutomaticDelay = 0;
            this.toolShowNames.AutoPopDelay = 5000;
            this.toolShowNames.InitialDelay = 0;
            this.toolShowNames.IsBalloon = true;
            this.toolShowNames.ReshowDelay = 0;
            this.toolShowNames.ShowAlways = true;
            // 
            // toolUseHTML
            // 
            this.toolUseHTML.AutomaticDelay = 0;
            this.toolUseHTML.AutoPopDelay = 5000;
            this.toolUseHTML.InitialDelay = 0;
            this.toolUseHTML.IsBalloon = true;
            this.toolUseHTML.ReshowDelay = 0;
            this.toolUseHTML.ShowAlways = true;
            // 
            // toolTemplate
            // 
            this.toolTemplate.AutomaticDelay = 0;
            this.toolTemplate.AutoPopDelay = 5000;
            this.toolTemplate.InitialDelay = 0;
            this.toolTemplate.IsBalloon = true;
            this.toolTemplate.ReshowDelay = 0;
            this.toolTemplate.ShowAlways = true;
            // 
            // DialogAdvancedStyling
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(416, 441);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "DialogAdvancedStyling";
            this.Text = "Advanced Styling";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DialogAdvancedStyling_FormClosing);
            this.Load += new System.EventHandler(this.DialogAdvancedStyling_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.RadioButton radioCustomTemplate;
        private System.Windows.Forms.CheckBox checkHTML;
        private System.Windows.Forms.CheckBox checkShowNames;
        private System.Windows.Forms.CheckBox checkNewLine;
        private System.Windows.Forms.TextBox textTemplate;
        private System.Windows.Forms.Button buttonPreview;
        private System.Windows.Forms.ToolTip toolUseHTML;
        private System.Windows.Forms.ToolTip toolShowNames;
        private System.Windows.Forms.ToolTip toolNewLine;
        private System.Windows.Forms.ToolTip toolTemplate;
    }
}
