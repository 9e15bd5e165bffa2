/*
 * A user control for choosing, creating and opening the glossary text file of the
 * TextGlossaryFileReader given to its constructor. The path lives in the text box. Browse picks an
 * existing file. Create Example writes a two-entry sample file and then opens it for editing. Edit
 * opens the current path with the shell "Edit" verb. Before the file goes to an external program,
 * the control calls ReleaseReader on its stored reader. The Copy methods move the path between the
 * text box and whatever reader is passed in, which need not be the stored one.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System;
using System.IO;
using System.Diagnostics;

namespace TextGlossaryFileReaderLib
{
    public class TextFileReaderEditor : System.Windows.Forms.UserControl, ITextFileReaderEditor
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbSourceFile;
        private System.Windows.Forms.Button btCreateExample;
        private Button btBrowse;
        private Button btEdit;

        /// <summary>
        /// The reader is kept for EditSource, which calls ReleaseReader on it. A null reader here
        /// would make every edit attempt throw there.
        /// </summary>
        public TextFileReaderEditor( TextGlossaryFileReader tgfrReader )
        {
            m_tgfrReader = tgfrReader;

            InitializeComponent();
        }

        #region ITextFileReaderEditor Members

        // copies the reader settings to the UI controls
        public void CopySettingsToControl(TextGlossaryFileReader gfrReader)
        {
            tbSourceFile.Text = gfrReader.SourceFileName;
        }

        // copies the settings from the UI controls to the reader
        public void CopySettingsFromControl(TextGlossaryFileReader gfrReader)
        {
            gfrReader.SourceFileName = tbSourceFile.Text;
        }

        #endregion

        /// <summary>
        /// Cancel aborts before anything is written. Otherwise DefaultExt turns a typed "notes"
        /// into "notes.txt", the sample is written, and the path moves into the text box. The file
        /// is then opened for editing.
        /// </summary>
        private void btCreateExample_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog sfdSave = new SaveFileDialog();

            sfdSave.FileName = tbSourceFile.Text;
            sfdSave.Filter = "text files (*.txt)|*.txt|"+ 
                               "All files (*.*)|*.*";
            sfdSave.DefaultExt = "txt";

            DialogResult dr = sfdSave.ShowDialog();
            if( dr != DialogResult.OK )
            {
                return;
            }

            string strFilename = sfdSave.FileName;
            // StreamWriter truncates an existing file. If the write throws, the writer stays open
            // and the text box keeps its old path.
            StreamWriter sw = new StreamWriter(strFilename);

            sw.Write(s_strExampleFileContent);
            sw.Close();

            // This must come before EditSource, which reads the path from the text box rather than
            // taking a parameter.
            tbSourceFile.Text = strFilename;

            EditSource();
        }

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
            this.btCreateExample = new System.Windows.Forms.Button();
            this.btBrowse = new System.Windows.Forms.Button();
            this.btEdit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 3, 18 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 63, 13 );
            this.label1.TabIndex = 0;
            this.label1.Text = "Source File:";
            // 
            // tbSourceFile
            // 
            this.tbSourceFile.Location = new System.Drawing.Point( 76, 15 );
            this.tbSourceFile.Name = "tbSourceFile";
            this.tbSourceFile.Size = new System.Drawing.Size( 294, 20 );
            this.tbSourceFile.TabIndex = 1;
            // 
            // btCreateExample
            // 
            this.btCreateExample.Location = new System.Drawing.Point( 20, 59 );
            this.btCreateExample.Name = "btCreateExample";
            this.btCreateExample.Size = new System.Drawing.Size( 96, 27 );
            this.btCreateExample.TabIndex = 2;
            this.btCreateExample.Text = "Create Example";
            this.btCreateExample.UseVisualStyleBackColor = true;
            this.btCreateExample.Click += new System.EventHandler( this.btCreateExample_Click );
            // 
            // btBrowse
            // 
            this.btBrowse.Location = new System.Drawing.Point( 139, 59 );
            this.btBrowse.Name = "btBrowse";
            this.btBrowse.Size = new System.Drawing.Size( 106, 27 );
            this.btBrowse.TabIndex = 3;
            this.btBrowse.Text = "Browse";
            this.btBrowse.UseVisualStyleBackColor = true;
            this.btBrowse.Click += new System.EventHandler( this.btBrowse_Click );
            // 
            // btEdit
            // 
            this.btEdit.Location = new System.Drawing.Point( 271, 59 );
            this.btEdit.Name = "btEdit";
            this.btEdit.Size = new System.Drawing.Size( 99, 27 );
            this.btEdit.TabIndex = 4;
            this.btEdit.Text = "Edit";
            this.btEdit.UseVisualStyleBackColor = true;
            this.btEdit.Click += new System.EventHandler( this.btEdit_Click );
            // 
            // TextFileReaderEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.btEdit );
            this.Controls.Add( this.btBrowse );
            this.Controls.Add( this.btCreateExample );
            this.Controls.Add( this.tbSourceFile );
            this.Controls.Add( this.label1 );
            this.Name = "TextFileReaderEditor";
            this.Size = new System.Drawing.Size( 389, 151 );
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// ReleaseReader runs even if the launch then fails. Any launch error, such as an empty
        /// path, a missing file or no Edit association for the extension, is shown in a message box
        /// instead of propagating.
        /// </summary>
        private void EditSource()
        {
            m_tgfrReader.ReleaseReader();

            System.Diagnostics.ProcessStartInfo psiStartInfo = new ProcessStartInfo();
            psiStartInfo.FileName = tbSourceFile.Text;
            psiStartInfo.Verb = "Edit";
            try
            {
                System.Diagnostics.Process.Start(psiStartInfo);
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(exc.Message, "Editing text glossary file");
            }
        }

        private void btEdit_Click(object sender, EventArgs e)
        {
            EditSource();
        }

        /// <summary>
        /// Two sample entries, all lines ending in CRLF. Each entry is a line of '|'-separated
        /// fields: the term, then the words its own text says find it. A definition line using
        /// &lt;br&gt; follows, then a blank line that ends the entry.
        /// </summary>
        private const string s_strExampleFileContent = "John Doe|John|Doe\r\n" +
                                                       "John Doe - A sample term to be found when looking up \"John\" or \"Doe\".<br>" +
                                                       "This definition was automatically generated as a builder example.<br>" +
                                                       "Note: an empty line separates between the different definitions.\r\n" +
                                                       "\r\n" +
                                                       "John Smith|John|Smith\r\n" +
                                                       "John Smith - A sample term to be found when looking up \"John\" or \"Smith\".<br>" +
                                                       "This definition was automatically generated as a builder example.<br>" +
                                                       "Note: an empty line separates between the different definitions.\r\n" +
                                                       "\r\n";

        /// <summary>
        /// This only updates the text box. The reader sees the new path once
        /// CopySettingsFromControl is called.
        /// </summary>
        private void btBrowse_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog ofdOpenFile = new OpenFileDialog();

            ofdOpenFile.FileName = tbSourceFile.Text;
            ofdOpenFile.Filter = "text files (*.txt;*.gls)|*.txt;*.gls|" +
                                    "All files (*.*)|*.*";

            DialogResult dr = ofdOpenFile.ShowDialog();
            if (dr != DialogResult.OK)
            {
                return;
            }

            tbSourceFile.Text = ofdOpenFile.FileName;
        }

        /// <summary>
        /// Assigned once in the constructor and used only by EditSource.
        /// </summary>
        private TextGlossaryFileReader m_tgfrReader;
    }
}
