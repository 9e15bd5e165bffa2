/*
 * Lets the user start a new glossary project or open an existing project or source file, and can
 * jump straight to building an opened project. FinalizeStage applies the choice to MainDialog's
 * shared openedProject: the new-project option always succeeds, while the open option needs a
 * non-empty path that OpenGlossaryFile accepts. Load, Browse and typing all feed the path box, and
 * each change re-decides whether Quick build is enabled. Quick build forces the open option,
 * finalizes with messages on, and asks MainDialog to build only when that succeeds.
 */
using System;
using System.Windows.Forms;
using BuildProject;

namespace BuilderWizard
{
    /// <summary>
    /// Wizard stage: Welcome. It creates a new project, or opens a project or a source file, and
    /// can go straight to the Build page with an existing project.
    /// </summary>
    public partial class controlWelcome : UserControl, IWizardStageControl
    {
        /// <summary>
        /// Set once in the constructor and read by every handler, so Load and the buttons need a
        /// non-null dialog.
        /// </summary>
        MainDialog _mainDlg;

        public controlWelcome(MainDialog dlg)
        {
            InitializeComponent();
            _mainDlg = dlg;
        }

        /// <summary>
        /// Exceptions from opening, such as a source file whose project already exists, go up to
        /// MainDialog, which shows them.
        /// </summary>
        public bool FinalizeStage(bool validate)
        {
            // The new-project option ignores any path already typed or browsed.
            if (radioNewProject.Checked)
            {
                _mainDlg.openedProject.NewProject();
                return true;
            }

            // Trimming makes a path of only spaces count as empty.
            string path = textProjectFile.Text.Trim();
            if (path.Length == 0)
            {
                // With validate false, an empty path fails without a message box.
                if (validate)
                {
                    MessageBox.Show("Please select a glossary project or source file", Application.ProductName);
                }
                return false;
            }

            if (_mainDlg.openedProject.OpenGlossaryFile(path))
            {
                return true;
            }

            if (validate)
            {
                MessageBox.Show("The file " + path + " is not a glossary project", Application.ProductName);
            }
            return false;
        }

        public string StageTitle
        {
            get { return "Welcome"; }
        }

        private void controlWelcome_Load(object sender, EventArgs e)
        {
            // Setting the text fires TextChanged, so Quick build is enabled here too when the
            // initial file is a project file.
            if (!String.IsNullOrEmpty(_mainDlg.InitProjectFile))
            {
                radioOpenProject.Checked = true;
                textProjectFile.Text = _mainDlg.InitProjectFile;
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = _mainDlg.openedProject.m_strOpenFileFilter;
            dlg.InitialDirectory = GlossaryProject.DefaultProjectFolder;
            // A cancelled dialog leaves both the path and the chosen option unchanged.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                textProjectFile.Text = dlg.FileName;
                // Without this, FinalizeStage would still create a new project and ignore the
                // browsed file.
                radioOpenProject.Checked = true;
            }
        }

        private void textProjectFile_TextChanged(object sender, EventArgs e)
        {
            buttonQuickBuild.Enabled = GlossaryProject.IsProjectFileSelected(textProjectFile.Text);
        }

        private void buttonQuickBuild_Click(object sender, EventArgs e)
        {
            try
            {
                // The build targets the typed path, so the open option is forced even if New was
                // checked.
                radioOpenProject.Checked = true;
                // Validate is true, so an empty or rejected path shows a message and skips the
                // build.
                if (FinalizeStage(true))
                {
                    _mainDlg.QuickBuild();
                }
            }
            catch (Exception ex)
            {
                _mainDlg.exceptionsHandler.OutException(ex);
            }
        }

        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Key handling for the path box is delegated to the dialog's shared handler.
            _mainDlg.TextBox_KeyPress(sender, e);
        }
    }
}
