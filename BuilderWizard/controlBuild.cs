/*
 * Final wizard stage that shows the glossary's name, data source and icon and takes the project
 * and output file paths. When the wizard calls FinalizeStage with validation, it confirms
 * overwrites and stores the project path. It then raises the minimum client version to at least
 * 6.0, saves the project and starts the build on a BackgroundWorker. The progress and completion
 * handlers update the log and progress bar, then restore the main dialog's buttons. The shared
 * buildInProcess flag makes the same Next call cancel a running build instead of starting another.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace BuilderWizard
{
    public partial class controlBuild : UserControl, IWizardStageControl
    {
        #region 'Data Members'
        /// <summary>
        /// Set in BuildGlossary before the worker starts and cleared as the last step of
        /// RunWorkerCompleted.
        /// </summary>
        private bool buildInProcess = false;
        const string BTN_BUILD_TITLE = "&Build";
        const string BTN_CANCEL_TITLE = "&Cancel";

        MainDialog _mainDlg;
        CBuildGlossaryParameters _buildParams;
        LogGUIBuild _buildMessages;

        /// <summary>
        /// Filled by GetDefaultOutputFiles in Load; when false, HandleFilesOverride skips every
        /// overwrite prompt.
        /// </summary>
        private bool _isDefaultsGenerated = true;

        /// <summary>
        /// Paths the user has already agreed to overwrite or picked with Browse; a path equal to
        /// one of these is not prompted again. Both start empty, so the first build asks about any
        /// existing file.
        /// </summary>
        private string _approvedProjectFile  = string.Empty;
        private string _approvedOutputFile = string.Empty;

        #endregion

        #region 'Operations'

        public controlBuild(MainDialog dlg)
        {
            InitializeComponent();
            _mainDlg = dlg;
            _buildParams = null;
            _buildMessages = new LogGUIBuild();
        }

        /// <summary>
        /// Always returns false, so the wizard never advances past this stage. During a build the
        /// call only requests cancellation; the completion handler reports Cancelled only if DoWork
        /// sees the request after the build call returns.
        /// </summary>
        public bool FinalizeStage(bool validate)
        {
            if (buildInProcess)
            {
                backgroundBuild.CancelAsync();
                return false;
            }
            // The project is saved before the build starts, so the saved file already carries the
            // adjusted minimum version. If an overwrite is refused, nothing is stored, saved or
            // built.
            if (validate && HandleFilesOverride())
            {
                _mainDlg.openedProject.m_strFilePath = textProjectFile.Text;
                adjustMinClientVersion(_mainDlg.openedProject);
                _mainDlg.SaveProjectSetFilePath();

                BuildGlossary();
            }

            return false;
        }

        public string StageTitle
        {
            get { return "Build"; }
        }

        #endregion
        #region 'Handle file name conflicts'
        private bool HandleFilesOverride()
        {
            // Short-circuits: when the project file is refused, the output file is not asked
            // about.
            return !_isDefaultsGenerated ||
                (HandleFileOverride(textProjectFile.Text, ref _approvedProjectFile) &&
                 HandleFileOverride(textOutputFile.Text, ref _approvedOutputFile));
        }

        /// <summary>
        /// Prompts only when the path differs from the last approved one. For example, if the
        /// approved path is A and the box now holds an existing B, the user is asked once. On OK, B
        /// is remembered and later builds skip the prompt.
        /// </summary>
        bool HandleFileOverride(string file, ref string approvedName)
        {
            if (file != approvedName)
            {
                if (CanOverrideFile(file))
                {
                    approvedName = file;
                }
                else
                {
                    return false; //The user decided to cancel.
                }
            }

            return true;
        }

        bool CanOverrideFile(string filePath)
        {
            // A file that does not exist needs no confirmation.
            if (File.Exists(filePath))
            {
                DialogResult res = MessageBox.Show("The file " + filePath + "\nalready exists." +
                    "\n\nAre you sure you want to replace it?",
                    Application.ProductName,
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question);
                return (res == DialogResult.OK);
            }

            return true; //not exist. can use this file...
        }

        #endregion

        #region 'Build'
        /// <summary>
        /// The output path is copied into the parameters at start, so edits to the text box during
        /// the build change nothing. Completion later reads _buildParams to launch the file. Back
        /// is disabled, Next is relabelled Cancel and preview is disabled until the completion
        /// handler restores them.
        /// </summary>
        void BuildGlossary()
        {
            CBuildGlossaryParameters p = new CBuildGlossaryParameters();

            p.m_gpProject = _mainDlg.openedProject;
            p.m_strGlossaryOutputFile = textOutputFile.Text;

            _buildParams = p;

            _mainDlg.ButtonBackEnabled = false;
            _mainDlg.RenameNextButton(BTN_CANCEL_TITLE);
            _mainDlg.DisablePreview();

            progressBuild.Visible = true;
            labelBuildState.Visible = true;
            labelBuildState.Text = "Build: Started...";
            textLog.Text = "Start building...\r\n";
            buildInProcess = true;
            
            this.backgroundBuild.RunWorkerAsync(p);  
        }
        private void controlBuild_Load(object sender, EventArgs e)
        {
            // Failures while loading the icon are swallowed, leaving the picture empty without
            // blocking the stage.
            try
            {
                if(_mainDlg.openedProject.IconPath.Length > 0 && System.IO.File.Exists(_mainDlg.openedProject.IconPath))
                {
                    this.pictureGlossIcon.Image = System.Drawing.Image.FromFile(_mainDlg.openedProject.IconPath);
                }

            }
            catch(Exception)
            { }

            string projFileName;
            string glossFileName;
            // Also sets _isDefaultsGenerated, which decides whether overwrite prompts happen at
            // all.
            _mainDlg.openedProject.GetDefaultOutputFiles( out projFileName, out glossFileName, out _isDefaultsGenerated );

            textProjectFile.Text = projFileName;
            textOutputFile.Text = glossFileName;
            this.labelDataSource.Text = _mainDlg.openedProject.m_gtgDataGenerator.SourceDisplayName;
            this.labelGlossaryName.Text = _mainDlg.openedProject.GlossaryTitle;

            // Same idle button state that the completion handler restores after a build.
            _mainDlg.ButtonBackEnabled = true;
            _mainDlg.RenameNextButton(BTN_BUILD_TITLE);
            _mainDlg.TryEnablePreview( );
        }
        private void buttonBrowseProject_Click( object sender, EventArgs e )
        {
            if ( _mainDlg.BrowseSaveProject() )
            {
                textProjectFile.Text = _mainDlg.openedProject.m_strFilePath;
                // A path picked through the browse dialog counts as approved, so FinalizeStage
                // will not prompt for it.
                _approvedProjectFile = _mainDlg.openedProject.m_strFilePath;
            }
        }
        /// <summary>
        /// Compares MinimalClientVersion with 6.0 part by part as integers and sets it to "6.0"
        /// when it is empty or lower. For "5.9", 6 &gt; 5 sets it. "6.1" is kept, and so is
        /// "6.0.2", because its parts are equal and it is at least as long. "6" matches the first
        /// part but is shorter, so it becomes "6.0". A non-numeric part throws inside the try while
        /// the flag is still true, so the value is replaced.
        /// </summary>
        private void adjustMinClientVersion(BuildProject.GlossaryProject project)
        {
            bool bSetMinimalRequired = true;

            bool isEqualVersion = true;
            try
            {
                if (!string.IsNullOrEmpty(project.MinimalClientVersion))
                {
                    string[] current = project.MinimalClientVersion.Split(new char[] { '.' }, 4);
                    string[] requiredminimal = "6.0".Split(new char[] { '.' }, 4);

                    int n = Math.Min(current.Length, requiredminimal.Length);

                    for (int i = 0; i < n && bSetMinimalRequired; i++)
                    {
                        int cVal = Convert.ToInt32(current[i]);
                        int rVal = Convert.ToInt32(requiredminimal[i]);

                        if (rVal > cVal)
                        {
                            bSetMinimalRequired = true;
                            isEqualVersion = false;
                            break;
                        }

                        if (rVal < cVal)
                        {
                            bSetMinimalRequired = false;
                            isEqualVersion = false;
                            break;
                        }
                    }
                    if (isEqualVersion && current.Length >= requiredminimal.Length)
                    {
                        bSetMinimalRequired = false;
                    }
                }
            }
            catch (Exception)
            { }

            if (bSetMinimalRequired)
            {
                project.MinimalClientVersion = "6.0";
            }
        }
        private void buttonBrowseOutput_Click(object sender, EventArgs e)
        {
            // An empty result means the dialog was dismissed, and it leaves both the box and the
            // approval unchanged.
            string strFileName = MainDialog.BrowseSave(BuildProject.GlossaryProject.s_strGlossaryFilesDescription, BuildProject.GlossaryProject.s_strGlossaryExtension, textOutputFile.Text, _mainDlg.openedProject.m_strFilePath);
            if (strFileName.Length > 0)
            {
                textOutputFile.Text = strFileName;
                _approvedOutputFile = strFileName;
            }
        }
        #endregion
        #region 'Build thread'
        /// <summary>
        /// Runs on the UI thread. Log text is appended only when the message collector reports new
        /// content.
        /// </summary>
        private void backgroundBuild_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            int percent = e.ProgressPercentage;
            string sPercentText = percent.ToString() + "% Done.";

            progressBuild.Value = percent;
            labelBuildState.Text = "Building: " + sPercentText;

            if (_buildMessages.isLogUpdated)
            {
                textLog.Text += _buildMessages.allMessages + "\r\n";
            }
        }

        /// <summary>
        /// Runs on the worker thread. The bool from BuildCompressedGlossary becomes e.Result, and
        /// any exception reaches the completion handler as e.Error. Cancellation is marked only
        /// after the build call returns.
        /// </summary>
        private void backgroundBuild_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            CBuildGlossaryParameters p = e.Argument as CBuildGlossaryParameters;

            p.m_gpProject.ImportGlossaryIdentificationFromDataSourceIfFound();
            e.Result = p.m_gpProject.BuildCompressedGlossary(p.m_strGlossaryOutputFile, worker, _buildMessages);

            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        private void backgroundBuild_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Flushes the last messages before Reset, so the next build starts with an empty
            // buffer.
            if (_buildMessages.isLogUpdated)
            {
                textLog.Text += _buildMessages.allMessages + "\r\n";
            }
            _buildMessages.Reset();

            if (e.Error != null)
            {
                labelBuildState.Text = "Build: Failed";
                MessageBox.Show("Build failed: " + e.Error.Message, Application.ProductName);
                textLog.Text += "Build failed: " + e.Error.Message;
            }
            else if (e.Cancelled)
            {
                labelBuildState.Text = "Build: Canceled";
                textLog.Text += "Build canceled.";
            }
            else
            {
                // Result is read only when there was no error and no cancellation; on either of
                // those, reading it would throw.
                bool built = (bool)e.Result;

                if (built)
                {
                    labelBuildState.Text = "Build: Complete";
                    this.textLog.Text += "Build completed.";

                    DialogResult drInstallDlg = MessageBox.Show("Build completed successfully." +
                        "\nWould you like to install the glossary on your Valrolio client?", 
                        System.Windows.Forms.Application.ProductName,
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Information);
                    if (drInstallDlg == DialogResult.Yes)
                    {
                        try
                        {
                            // Opens the built file through its shell association. A launch failure
                            // is shown to the user, not thrown.
                            Process.Start(_buildParams.m_strGlossaryOutputFile);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "Launching glossary file");
                        }
                    }
                }
                else
                {
                    labelBuildState.Text = "Build: Failed";
                    this.textLog.Text += "Build failed.";
                    MessageBox.Show("Build failed. Please view the log for more details.", Application.ProductName);
                }
            }

            // Restores the idle state after every outcome. buildInProcess is cleared last, so the
            // next Next press builds again.
            progressBuild.Value = 0;
            _mainDlg.ButtonBackEnabled = true;
            _mainDlg.RenameNextButton(BTN_BUILD_TITLE);
            _mainDlg.TryEnablePreview( );
            buildInProcess = false;
        }
        #endregion

        #region | CBuildGlossaryParameters class |
        /// <summary>
        /// Handed to the worker as its argument and kept in _buildParams for the completion
        /// handler.
        /// </summary>
        class CBuildGlossaryParameters
        {
            #region | {Class Data Members} |
            public BuildProject.GlossaryProject m_gpProject;
            public string m_strGlossaryOutputFile;
            #endregion | {Class Data Members} |
        }

        #endregion
    }
}
