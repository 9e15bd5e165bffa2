/*
 * A user control that holds one source file path for a TextGlossaryFileReader, typed into a text
 * box or picked with an open-file dialog. CopySettingsToControl shows a reader's path and
 * CopySettingsFromControl writes the text box back to the reader. The text box is the only state
 * the two share. Unlike the other editor, it keeps no reader of its own.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TextGlossaryFileReaderLib
{
    public class PRDTextFileReaderEditor : System.Windows.Forms.UserControl, ITextFileReaderEditor
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbSourceFile;
        private System.Windows.Forms.Button btBrowse;
        private System.Windows.Forms.GroupBox groupBox1;

        /// <summary>
        /// The current text seeds the dialog so it opens at the existing path. Cancelling leaves
        /// the text box untouched. The filter offers .txt and .gls together first, with all files
        /// as a fallback.
        /// </summary>
        private void btBrowse_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog ofdOpenFile = new OpenFileDialog();

            ofdOpenFile.FileName = tbSourceFile.Text;
            ofdOpenFile.Filter = "text files (*.txt;*.gls)|*.txt;*.gls|" + 
                                    "All files (*.*)|*.*";

            DialogResult dr = ofdOpenFile.ShowDialog();
            if( dr != DialogResult.OK )
            {
                return;
            }

            tbSourceFile.Text = ofdOpenFile.FileName;
        }

        /// <summary>
        /// The designer container is disposed only when called through Dispose(), not from the
        /// finalizer; the base class is then always called.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.tbSourceFile = new System.Windows.Forms.TextBox();
            this.btBrowse = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 7, 22 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 51, 13 );
            this.label1.TabIndex = 0;
            this.label1.Text = "*GLS file:";
            // 
            // tbSourceFile
            // 
            this.tbSourceFile.Location = new System.Drawing.Point( 64, 19 );
            this.tbSourceFile.Name = "tbSourceFile";
            this.tbSourceFile.Size = new System.Drawing.Size( 269, 20 );
            this.tbSourceFile.TabIndex = 1;
            // 
            // btBrowse
            // 
            this.btBrowse.Location = new System.Drawing.Point( 339, 19 );
            this.btBrowse.Name = "btBrowse";
            this.btBrowse.Size = new System.Drawing.Size( 69, 20 );
            this.btBrowse.TabIndex = 4;
            this.btBrowse.Text = "Browse...";
            this.btBrowse.UseVisualStyleBackColor = true;
            this.btBrowse.Click += new System.EventHandler( this.btBrowse_Click );
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add( this.tbSourceFile );
            this.groupBox1.Controls.Add( this.btBrowse );
            this.groupBox1.Controls.Add( this.label1 );
            this.groupBox1.Location = new System.Drawing.Point( 0, 0 );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size( 414, 270 );
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "GLS Definitions";
            // 
            // TextFileReaderEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.groupBox1 );
            this.Name = "TextFileReaderEditor";
            this.Size = new System.Drawing.Size( 414, 270 );
            this.groupBox1.ResumeLayout( false );
            this.groupBox1.PerformLayout();
            this.ResumeLayout( false );

        }
        #endregion
        #region ITextFileReaderEditor Members

        /// <summary>
        /// InitializeComponent must run here so the text box exists before either Copy method is
        /// called.
        /// </summary>
        public PRDTextFileReaderEditor()
        {
            InitializeComponent();
        }

        // copies the reader settings to the UI controls
        public void CopySettingsToControl(TextGlossaryFileReader gfrReader)
        {
            tbSourceFile.Text = gfrReader.SourceFileName;
        }

        // copies the settings from the UI controls to the reader
        public void CopySettingsFromControl(TextGlossaryFileReader gfrReader)
        {
            // The path is stored as typed, without any check, so an empty box gives the reader an
            // empty name.
            gfrReader.SourceFileName = tbSourceFile.Text;
        }

        #endregion
    }
}
