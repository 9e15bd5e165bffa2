namespace ExcelTableReader
{
    partial class ControlAdditionalConfig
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAdditionalConfig));
            this.checkColumnNames = new System.Windows.Forms.CheckBox();
            this.toolFirstRow = new System.Windows.Forms.ToolTip(this.components);
            this.pictureFirstRow = new System.Windows.Forms.PictureBox();
            this.pictureChecked = new System.Windows.Forms.PictureBox();
            this.pictureUnchecked = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureFirstRow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureChecked)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureUnchecked)).BeginInit();
            this.SuspendLayout();
            // 
            // checkColumnNames
            // 
            this.checkColumnNames.AutoSize = true;
            this.checkColumnNames.Checked = true;
            this.checkColumnNames.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkColumnNames.Location = new System.Drawing.Point(0, 6);
            this.checkColumnNames.Name = "checkColumnNames";
            this.checkColumnNames.Size = new System.Drawing.Size(182, 17);
            this.checkColumnNames.TabIndex = 12;
            this.checkColumnNames.Text = "Use first row as the column name";
            this.toolFirstRow.SetToolTip(this.checkColumnNames, "When checked, the builder treats the first data row in the Excel as the column na" +
                    "mes");
            this.checkColumnNames.UseVisualStyleBackColor = true;
            this.checkColumnNames.CheckedChanged += new System.EventHandler(this.checkColumnNames_CheckedChanged);
            // 
            // toolFirstRow
            // 
            this.toolFirstRow.AutomaticDelay = 0;
            this.toolFirstRow.AutoPopDelay = 5000;
            this.toolFirstRow.InitialDelay = 0;
            this.toolFirstRow.IsBalloon = true;
            this.toolFirstRow.ReshowDelay = 0;
            this.toolFirstRow.ShowAlways = true;
            // 
            // pictureFirstRow
            // 
            this.pictureFirstRow.Image = ((System.Drawing.Image)(resources.GetObject("pictureFirstRow.Image")));
            this.pictureFirstRow.Location = new System.Drawing.Point(182, 0);
            this.pictureFirstRow.Name = "pictureFirstRow";
            this.pictureFirstRow.Size = new System.Drawing.Size(185, 28);
            this.pictureFirstRow.TabIndex = 13;
            this.pictureFirstRow.TabStop = false;
            // 
            // pictureChecked
            // 
            this.pictureChecked.Image = ((System.Drawing.Image)(resources.GetObject("pictureChecked.Image")));
            this.pictureChecked.Location = new System.Drawing.Point(408, 4);
            this.pictureChecked.Name = "pictureChecked";
            this.pictureChecked.Size = new System.Drawing.Size(10, 13);
            this.pictureChecked.TabIndex = 14;
            this.pictureChecked.TabStop = false;
            this.pictureChecked.Visible = false;
            // 
            // pictureUnchecked
            // 
            this.pictureUnchecked.Image = ((System.Drawing.Image)(resources.GetObject("pictureUnchecked.Image")));
            this.pictureUnchecked.Location = new System.Drawing.Point(408, 23);
            this.pictureUnchecked.Name = "pictureUnchecked";
            this.pictureUnchecked.Size = new System.Drawing.Size(10, 13);
            this.pictureUnchecked.TabIndex = 15;
            this.pictureUnchecked.TabStop = false;
            this.pictureUnchecked.Visible = false;
            // 
            // ControlAdditionalConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureUnchecked);
            this.Controls.Add(this.pictureChecked);
            this.Controls.Add(this.pictureFirstRow);
            this.Controls.Add(this.checkColumnNames);
            this.Name = "ControlAdditionalConfig";
            this.Size = new System.Drawing.Size(421, 56);
            this.Load += new System.EventHandler(this.ControlAdditionalConfig_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureFirstRow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureChecked)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureUnchecked)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox checkColumnNames;
        private System.Windows.Forms.ToolTip toolFirstRow;
        private System.Windows.Forms.PictureBox pictureFirstRow;
        private System.Windows.Forms.PictureBox pictureChecked;
        private System.Windows.Forms.PictureBox pictureUnchecked;
    }
}
