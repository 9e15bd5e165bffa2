/*
 * Runs a multi-page wizard that edits one glossary project. Each stage is a user control placed
 * alone in panelContent. The Next and Back handlers first ask that control to finalize its input,
 * then move the shared _currentStage counter and build the control for the new stage.
 * ComputeNextStage must run before the switch in MoveFromStage, and it skips the
 * fixed-length-fields stage when the project's data source does not support fixed fields. The
 * Preview button is re-evaluated from the project after each successful finalize, and closing the
 * form offers to save a project with unsaved changes through the file-dialog helpers.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using Builder3.CompressedGlossaryWriter;
using GlossaryGeneration;
using BuildProject;
namespace BuilderWizard
{
    /// <summary>
    /// Main dialog of the glossary builder wizard.
    /// </summary>
    public partial class MainDialog : System.Windows.Forms.Form
    {
        #region Enumerations

        /// <summary>
        /// Stages are listed in page order, because ComputeNextStage moves by adding or subtracting
        /// one. START and END are aliases of Welcome and Build, so they bound the range without
        /// adding pages.
        /// </summary>
        private enum StageType : byte
        { 
            WIZARD_STAGE_START = 0,
            WIZARD_STAGE_Welcome = WIZARD_STAGE_START,
            WIZARD_STAGE_GlossaryProps,
            WIZARD_STAGE_DataSource,
            WIZARD_STAGE_DataSource2,
            WIZARD_STAGE_Build,
            WIZARD_STAGE_END = WIZARD_STAGE_Build
        }


        #endregion

        /// <summary>
        /// SetOnlineHelpURL appends one of the type constants below to this base, so each stage's
        /// help link differs only in its type value.
        /// </summary>
        public const string URL_ONLINE_HELP = "http://www.valrolio.example/redirects/redir.cgi?type=";
        public const string URL_WELCOME_TYPE = "builder_help_welcome";
        public const string URL_GLOSSARY_PROP_TYPE = "builder_help_glossary_prop";
        public const string URL_DATA_SOURCE_TYPE = "builder_help_data_source";
        public const string URL_DATA_SOURCE2_TYPE = "builder_help_specific_data";
        public const string URL_BUILD_SCREEN_TYPE = "builder_help_build_screen";

        #region members
        /// <summary>
        /// Captured in the constructor after InitializeComponent. The DataSource and DataSource2
        /// stages use it to restore the caption that RenameNextButton may have changed on the Build
        /// stage.
        /// </summary>
        private readonly string BTN_NEXT_TITLE = "";
        /// <summary>
        /// Starts at zero, which is Welcome, matching the welcome control that MainDialog_Load
        /// shows.
        /// </summary>
        private StageType    _currentStage;
        private string _initProjectFile = "";

        public GlossaryGeneration.ExceptionsHandler exceptionsHandler;
        /// <summary>
        /// Created once in the constructor and never replaced here, so every stage built by
        /// MoveFromStage works on the same project instance.
        /// </summary>
        public BuildProject.GlossaryProject openedProject; 
        #endregion

        public MainDialog()
        {
            exceptionsHandler = new ExceptionsHandler();

            InitializeComponent();
            openedProject = new GlossaryProject(EOperationMode.Builder);
            // Read only after InitializeComponent has created buttonNext, so it holds the designer
            // caption.
            BTN_NEXT_TITLE = buttonNext.Text;

            // Set version number
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(Application.ExecutablePath);
            labelVersion.Text = String.Format("Version {0}.{1}.{2} (r{3})", 
                info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
        }

        public string InitProjectFile
        {
            get { return _initProjectFile; }
            // A value is stored only while the field is null or empty, so once a non-empty path is
            // set, later assignments are ignored. Setting null or empty leaves the field open for
            // the next assignment.
            set { if (String.IsNullOrEmpty(_initProjectFile)) _initProjectFile = value; }
        }

        public void RenameNextButton(string newName)
        {
            // The rename has no effect outside the Build stage and ignores null or empty names.
            if ((_currentStage == StageType.WIZARD_STAGE_Build) && !String.IsNullOrEmpty(newName))
                this.buttonNext.Text = newName;
        }

        public void QuickBuild()
        {
            // Setting DataSource2 and moving forward once always lands on Build. The skip check in
            // ComputeNextStage only fires when the next stage would be DataSource2, so the count
            // simply goes to Build. No FinalizeStage call happens on this path.
            _currentStage = StageType.WIZARD_STAGE_DataSource2;
            MoveFromStage(true);
        }

        /// <summary>
        /// Disable the Preview button
        /// </summary>
        public void DisablePreview()
        {
            buttonPreview.Enabled = false;
        }

        /// <summary>
        /// Enables / disables the "back" button
        /// </summary>
        /// <value><c>true</c> to enable; otherwise, <c>false</c>.</value>
        public bool ButtonBackEnabled
        {
            get { return buttonBack.Enabled; }
            set { buttonBack.Enabled = value; }
        }

        /// <summary>
        /// Tries to enable the Preview button. 
        /// The preview button becomes enabled, if there is enough information to complete a preview action.
        /// </summary>
        /// <returns>Has the button "Preview" been enabled.</returns>
        public bool TryEnablePreview()
        {
            // Without a data generator the button is left as it is, and its current state is
            // reported.
            if (openedProject.m_gtgDataGenerator != null)
            {
                bool bIsFixedFields = openedProject.DataSourceSupportsFixedFields();

                // Sources without fixed fields can always preview. Otherwise a term field
                // selection with a definition template other than the empty string is needed. For
                // example, a source with fixed fields and template "" gives false.
                bool en = (!bIsFixedFields) ||
                    (
                    openedProject.m_tfsTermFieldSelection != null &&
                    openedProject.m_tfsTermFieldSelection.m_strDefinitionTemplate != String.Empty
                    );

                buttonPreview.Enabled = en;
                // The computed state is returned, not read back from the button: under Mono a
                // button reads as disabled while a modal dialog (Advanced Styling) is open.
                return en;
            }

            return buttonPreview.Enabled;
        }


        /// <summary>
        /// Shows the preview only if the preview button is enabled
        /// </summary>
        public void ShowPreview()
        {
            // TryEnablePreview refreshes the button before the preview runs, so the preview starts
            // only when the computed state allows it.
            if (TryEnablePreview())
            {
                DoPreview();
            }
        }

        private void ComputeNextStage(bool directionNext)
        {
            // Reaching either boundary throws before _currentStage is touched, so the stage stays
            // valid.
            if (directionNext && (_currentStage == StageType.WIZARD_STAGE_Build))
            {
                throw new ApplicationException("The 'Next' button shouldn't be enabled!");
            }

            if ((!directionNext) && (_currentStage == StageType.WIZARD_STAGE_START))
            {
                throw new ApplicationException("The 'Back' button shouldn't be enabled!");
            }


            // we don't need the FIXED-LENGTH FIELDS page if the data source doesn't support fixed fields
            if ((directionNext && (_currentStage + 1) == StageType.WIZARD_STAGE_DataSource2) ||
                (!directionNext && (_currentStage - 1) == StageType.WIZARD_STAGE_DataSource2))
            {
                // The project is asked at move time, so a data source chosen on the DataSource
                // page decides whether the next page appears. Going forward from DataSource (2),
                // 2+1 is DataSource2, and without fixed-field support the stage becomes Build
                // directly. Going back from Build (4) returns to DataSource.
                bool bIsFixedFields = openedProject.DataSourceSupportsFixedFields();
                if (!bIsFixedFields)
                {
                    _currentStage = directionNext
                        ? StageType.WIZARD_STAGE_Build
                        : StageType.WIZARD_STAGE_DataSource;

                    return;
                }
            }

            if(directionNext)
                _currentStage = _currentStage + 1;
            else 
                _currentStage = _currentStage - 1;

        }

        private void MoveFromStage(bool directionNext)
        {
            UserControl ctrl = null;

            ComputeNextStage(directionNext);

            // The default case throws, so ctrl is always set once the switch completes.
            switch (_currentStage)
            {
                case StageType.WIZARD_STAGE_START:
                    ctrl = new controlWelcome(this);
                    buttonPreview.Enabled = false;
                    SetOnlineHelpURL(URL_WELCOME_TYPE);
                    break;

                case StageType.WIZARD_STAGE_GlossaryProps:
                    ctrl = new controlGlossaryProps(this);
                    SetOnlineHelpURL(URL_GLOSSARY_PROP_TYPE);
                    break;

                case StageType.WIZARD_STAGE_DataSource:
                    ctrl = new controlDataSource(this);
                    SetOnlineHelpURL(URL_DATA_SOURCE_TYPE);
                    buttonNext.Text = BTN_NEXT_TITLE;
                    break;

                case StageType.WIZARD_STAGE_DataSource2:
                    // The generator's extra configuration control is passed on only when the
                    // generator implements IAdditionalConfigEditor; otherwise null is passed.
                    IAdditionalConfigEditor additionalConfigEditor = openedProject.m_gtgDataGenerator as IAdditionalConfigEditor;
                    ctrl = new ControlTableTermFields(openedProject.m_tfsTermFieldSelection, (additionalConfigEditor != null) ? additionalConfigEditor.ControlAdditionalConfig : null, this);
                    // The new page is registered as the project's fields callback. The cast throws
                    // if ControlTableTermFields does not implement IFieldsCollectionCallback.
                    openedProject.m_fccExternalFieldsCollectionCallback = (IFieldsCollectionCallback)ctrl;
                    buttonNext.Text = BTN_NEXT_TITLE;
                    SetOnlineHelpURL(URL_DATA_SOURCE2_TYPE);
                    break;

                case StageType.WIZARD_STAGE_Build:
                    ctrl = new controlBuild(this);
                    SetOnlineHelpURL(URL_BUILD_SCREEN_TYPE);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("Bad currentStage value!");
            }

            if (ctrl != null)
            {
                // Clearing before adding keeps exactly one stage control in the panel.
                // FinalizeStage walks this collection.
                this.panelContent.Controls.Clear();
                this.panelContent.Controls.Add(ctrl);
            }

            // handle "back" only from the second page and on!
            this.buttonBack.Enabled = _currentStage != StageType.WIZARD_STAGE_START;

            // The cast requires every stage control to implement IWizardStageControl.
            UpdateTitle((IWizardStageControl)ctrl);
        }

        private void UpdateTitle(IWizardStageControl ctrl)
        {
            // The title is rebuilt from the product name each time, so stage titles never pile up.
            this.Text = Application.ProductName;

            if (ctrl != null)
            {
                this.Text += " - " + ctrl.StageTitle;
            }
        }

        /// <summary>
        /// Each control in the panel is asked to finalize and the results are ORed, so one true
        /// result allows the move. An empty panel yields false. A true result also re-evaluates the
        /// Preview button.
        /// </summary>
        private bool FinalizeStage(bool validate)
        {
            bool bRes = false;

            foreach (Control ctrl in panelContent.Controls)
            {
                try
                {
                    IWizardStageControl icurrent = (IWizardStageControl)ctrl;
                    if (icurrent != null)
                    {
                        bRes |= icurrent.FinalizeStage(validate);
                    }
                }
                catch (Exception ex)
                {
                    // Errors are reported only when validating. With validate false, as on Back,
                    // they are dropped and the move still happens.
                    if (validate) exceptionsHandler.OutException(ex);
                }
            }

            if (bRes)
                TryEnablePreview();

            return bRes;
        }

        private void buttonNext_Click(object sender, System.EventArgs e)
        {
            // The wizard stays on the current page unless its input finalizes with validation.
            if (FinalizeStage(true))
            {
                MoveFromStage(true);
            }

        }

        private void buttonBack_Click(object sender, System.EventArgs e)
        {
            // The result is ignored, so going back always happens. The page's input is kept only
            // where finalizing without validation succeeds.
            FinalizeStage(false);
            MoveFromStage(false);
        }

        private void MainDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled when the user picks Cancel or when saving fails.
            if (this.openedProject.IsNeedToSave())
            {
                e.Cancel = !SaveAndClose();
            }

            if (!e.Cancel)
            {
                // Reached only when closing goes ahead, so Preview and Next stop accepting clicks.
                buttonPreview.Enabled = false;
                buttonNext.Enabled = false;
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private bool SaveAndClose() 
        {
            System.Windows.Forms.DialogResult res = MessageBox.Show("Would you like to save the glossary project\r\nbefore exiting the application?", Application.ProductName,
                System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);

            // Returns whether the form may close. No closes without saving, Yes closes only if the
            // save succeeds, and Cancel keeps the form open.
            switch(res)
            {
                case System.Windows.Forms.DialogResult.Cancel:
                    return false;

                case System.Windows.Forms.DialogResult.Yes:
                    return SaveProjectSetFilePath();

                case System.Windows.Forms.DialogResult.No:
                    return true;

                default:
                    throw new ArgumentOutOfRangeException("Bad DialogResult value!");
            }        
        
        
        }

        private void SetOnlineHelpURL(string type)
        {
            // Clearing first leaves a single link. It spans the whole label text, for example 4
            // characters for "Help".
            linkOnlineHelp.Links.Clear();
            linkOnlineHelp.Links.Add(0, linkOnlineHelp.Text.Length, URL_ONLINE_HELP + type);
        }

        private void MainDialog_Load(object sender, EventArgs e)
        {
            // The welcome page is shown directly instead of through MoveFromStage. _currentStage
            // already starts at Welcome, and ComputeNextStage would throw or move it.
            UserControl ctrl = new controlWelcome(this); 

            if (ctrl != null)
            {
                this.panelContent.Controls.Add(ctrl);
            }

            SetOnlineHelpURL(URL_WELCOME_TYPE);
            UpdateTitle((IWizardStageControl)ctrl);
        }

        private void linkOnlineHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Change the color of the link text by setting LinkVisited to true.
            linkOnlineHelp.Links[linkOnlineHelp.Links.IndexOf(e.Link)].Visited = true;
            // The help address stored in the link data is handed to the shell to open.
            Process.Start( e.Link.LinkData.ToString());
        }

        #region dlgfuncs

        private bool SaveProject()
        {
            try
            {
                // Any exception from writing is shown in a message box and becomes false, so
                // callers see only success or failure.
                return openedProject.WriteProjectFile(openedProject.m_strFilePath);
            }
            catch (Exception ex)
            {				
                MessageBox.Show(ex.Message, Application.ProductName);
            }
            return false;
        }


        public bool SaveProjectSetFilePath()
        {
            // A project with no path first asks for one. Cancelling that dialog returns false
            // without writing anything.
            if (String.IsNullOrEmpty(openedProject.m_strFilePath))
            {
                if (!BrowseSaveProject()) return false;
            }
            return SaveProject();
        }

        private static string GetFileDialogFilter(string filesDescription, string extension)
        {
            // With no description, one is built from the extension. For example, (null, ".txt")
            // gives ".txt files (*.txt)|*.txt", and ("Text files", ".txt") gives "Text files
            // (*.txt)|*.txt".
            string allFiles = (!String.IsNullOrEmpty(filesDescription))
                       ? filesDescription
                       : String.Format("{0} files", (extension ?? "All"));

            // A null or empty extension always yields the all-files filter, whatever the
            // description says.
            if (String.IsNullOrEmpty(extension))
            {
                return "All files (*.*)|*.*";
            }
            return String.Format("{0} (*{1})|*{1}", allFiles, extension);
        }

        private static string GetFileDialogInitialDirectory(string controlPath, string projectPath)
        {
            // The folder of the control's path wins, then the project file's folder, then the
            // default project folder.
            if (String.IsNullOrEmpty(controlPath))
            {
                if (String.IsNullOrEmpty(projectPath))
                {
                    return GlossaryProject.DefaultProjectFolder;
                }
                else
                    return Path.GetDirectoryName(projectPath);
            }
            else
                return Path.GetDirectoryName(controlPath);
        }

        private static string BrowseFileDialog(FileDialog fdDialog, string filesDescription, string extension, string controlPath, string projectPath)
        {
            // An empty string means that no file was chosen, either for a null dialog or when the
            // dialog is not confirmed with OK.
            if (fdDialog == null) return "";

            fdDialog.Filter = GetFileDialogFilter(filesDescription, extension);
            fdDialog.InitialDirectory = GetFileDialogInitialDirectory(controlPath, projectPath);
            
            if (fdDialog.ShowDialog() != DialogResult.OK)
            {
                return "";
            }

            return fdDialog.FileName;
        }

        public string BrowseOpen(string filesDescription, string extension, string controlPath, string projectPath)
        {
            OpenFileDialog dlg = new OpenFileDialog();

            string path = BrowseFileDialog(dlg, filesDescription, extension, controlPath, projectPath);

            // A chosen path that does not exist is reported to the user and returned as "", the
            // same result as a cancel.
            if (!String.IsNullOrEmpty(path) && !File.Exists(path))
            {
                MessageBox.Show("Invalid file name selected: " + path, Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
            return path;
        }

        public static string BrowseSave(string filesDescription, string extension, string controlPath, string projectPath)
        {
            var saveDia = new SaveFileDialog();
            return BrowseFileDialog(saveDia, filesDescription, extension, controlPath, projectPath);
        }

        public bool BrowseSaveProject()
        {
            // The empty control path makes the dialog open in the current project file's folder,
            // or in the default project folder for a project that has no path yet.
            string path = BrowseSave(GlossaryProject.s_strProjectFilesDescription, GlossaryProject.s_strProjectExtension, "", openedProject.m_strFilePath);
            // On cancel the project's path is left unchanged.
            if (path.Length == 0) return false;

            openedProject.m_strFilePath = path;
            return true;
        }
        #endregion

        public void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                TextBox tb = sender as TextBox;
                if (tb == null) return;

                // Character code 1 is what a text box receives for Ctrl+A. It selects all the
                // text, and the key is marked handled.
                if (e.KeyChar == Convert.ToChar(1))
                {
                    tb.SelectAll();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions here only trigger a debug assertion; they never escape the handler.
                Debug.Assert(false, ex.Message);
            }
        }

        #region Stage Preview


        private void DoPreview()
        {
            try
            {
                // On the Build stage the preview runs without finalizing. On every other stage the
                // current page must finalize with validation first.
                if (_currentStage == StageType.WIZARD_STAGE_Build ||
                    FinalizeStage(true))
                {
                    if (openedProject.m_gtgDataGenerator != null)
                    {
                        LogFake log = new LogFake();
                        // A LogFake instance is passed as the log for previewing the first entry.
                        openedProject.PreviewFirstEntry(log);
                    }
                    else MessageBox.Show("Cannot show the preview - no data source selected", Application.ProductName);
                }
            }
            catch (System.Exception ex)
            {
                // Errors from finalizing or previewing are sent to exceptionsHandler instead of
                // escaping the click handler.
                exceptionsHandler.OutException(ex);
            }
        }

        private void buttonPreview_Click(object sender, System.EventArgs e)
        {
            DoPreview();
        }

        #endregion //Stage Preview

        protected override void Dispose( bool disposing )
        {
            // Components are disposed only when disposing is true, that is, when called through
            // Dispose.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }


    }
}
