/*
 * Edits how term definitions are rendered. The constructor makes sure a template exists, and Load
 * copies the project's field settings into the controls and snapshots them. Each option change
 * clears the template and writes the controls straight back to the shared project object, so
 * preview shows them at once. FormClosing restores the snapshot unless OK was pressed; OK also
 * refills the parent's definition list.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BuilderWizard.Properties;
using BuildProject;

namespace BuilderWizard
{
    public partial class DialogAdvancedStyling : Form
    {
        TermFieldsSelectionLogic _projectFields;
        MainDialog _mainDlg;
        /// <summary>
        /// Set only by OK; FormClosing reads it to decide whether the live edits are kept or rolled
        /// back.
        /// </summary>
        bool _okClicked;
        /// <summary>
        /// True while LoadForm assigns controls, so the change handlers fired by those assignments
        /// neither clear the template nor write to the project.
        /// </summary>
        bool _isLoading;
        ControlTableTermFields _parentCtrl;

        /// <summary>
        /// Snapshot of the project settings taken on load, put back on any close other than OK.
        /// </summary>
        private string _backupTemplate = "";
        private bool _radioCustomTemplate;
        private bool _checkShowNames;
        private bool _checkNewLine;
        private bool _checkHTML;

        public DialogAdvancedStyling(ControlTableTermFields parentCtrl)
        {
            InitializeComponent();

            _parentCtrl = parentCtrl;
            _projectFields = parentCtrl.projectFields;
            _mainDlg = parentCtrl.mainDlg;
            if (_projectFields.m_strDefinitionTemplate == string.Empty)
            {
                // simple default template
                _projectFields.CreateSimpleDefinitionTemplate();
            }

            // if main window is preview, set
            // this window's preview to the same state as well.
            buttonPreview.Enabled = _mainDlg.TryEnablePreview();
        }

        // when the form has loaded, copy project settings to the form
        // as preview settings
        private void DialogAdvancedStyling_Load(object sender, EventArgs e)
        {
            _parentCtrl.AdvancedStylingOpened = true;
            LoadForm();
            // Backup runs after LoadForm, so it records the values at open; LoadForm writes
            // nothing back because _isLoading silences the handlers.
            BackupProjectSettings();
        }

        // Loads the form from the project settings
        void LoadForm()
        {
            _isLoading = true;
            radioCustomTemplate.Checked = _projectFields.m_bUseUserDefinedTemplate;
            checkShowNames.Checked = _projectFields.m_bDisplayColumnNamesInDefinition;
            checkNewLine.Checked = _projectFields.m_bDisplayValuesInSeparateLines;
            // The checkbox is the inverse of escaping: checked means values are left as HTML.
            checkHTML.Checked = !_projectFields.EscapeFieldValues;

            textTemplate.Text = _projectFields.m_strDefinitionTemplate;
            _isLoading = false;
        }

        // Saves the preview information to the project
        void SaveForm()
        {
            _projectFields.m_bUseUserDefinedTemplate = radioCustomTemplate.Checked;
            _projectFields.m_bDisplayColumnNamesInDefinition = checkShowNames.Checked;
            _projectFields.m_bDisplayValuesInSeparateLines = checkNewLine.Checked;
            _projectFields.EscapeFieldValues = !checkHTML.Checked;
            // An empty box, as left by checkBox_CheckedChanged, is refilled with a freshly created
            // simple template after the options above are stored. Non-empty text is stored only in
            // custom mode, so in simple mode typed text is not kept.
            if (textTemplate.Text == string.Empty)
            {
                textTemplate.Text = _projectFields.CreateSimpleDefinitionTemplate();
                _projectFields.m_strDefinitionTemplate = textTemplate.Text;
            }
            else
            {
                if (radioCustomTemplate.Checked)
                {
                    _projectFields.m_strDefinitionTemplate = textTemplate.Text;
                }
            }
        }

        void BackupProjectSettings()
        {
            _backupTemplate = _projectFields.m_strDefinitionTemplate;
            _radioCustomTemplate = _projectFields.m_bUseUserDefinedTemplate;
            _checkShowNames = _projectFields.m_bDisplayColumnNamesInDefinition;
            _checkNewLine = _projectFields.m_bDisplayValuesInSeparateLines;
            _checkHTML = !_projectFields.EscapeFieldValues;
        }

        void RestoreProjectSettings()
        {
            _projectFields.m_strDefinitionTemplate = _backupTemplate;
            _projectFields.m_bUseUserDefinedTemplate = _radioCustomTemplate;
            _projectFields.m_bDisplayColumnNamesInDefinition = _checkShowNames;
            _projectFields.m_bDisplayValuesInSeparateLines = _checkNewLine;
            _projectFields.EscapeFieldValues = !_checkHTML;
        }

        // OK - button
        // Save form to project and refresh table lbDefinition
        private void buttonOK_Click(object sender, EventArgs e)
        {
            _okClicked = true;
            SaveForm();
            _parentCtrl.FillListOfDefinitions();
            Close();
        }

        // Form is being closed
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void radioDefaultTemplate_CheckedChanged(object sender, EventArgs e)
        {
            // Both radios share the group box, so this handler runs on either selection change;
            // custom mode enables the text box and disables the simple-template options.
            textTemplate.Enabled = radioCustomTemplate.Checked;
            checkShowNames.Enabled = !radioCustomTemplate.Checked;
            checkNewLine.Enabled = !radioCustomTemplate.Checked;
            checkHTML.Enabled = !radioCustomTemplate.Checked;
            checkBox_CheckedChanged(sender, e);
        }

        // any check-box has been checked/unchecked.
        // invalidate the template if was modified
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_isLoading)
            {
                return;
            }
            // Clearing the text makes SaveForm regenerate the simple template, discarding any hand
            // edits.
            textTemplate.Text = string.Empty;
            SaveForm();
        }

        private void buttonPreview_Click(object sender, EventArgs e)
        {
            SaveForm();
            _mainDlg.ShowPreview();
        }

        private void textTemplate_TextChanged(object sender, EventArgs e)
        {
            // A text of three characters disables preview; four enables it.
            buttonPreview.Enabled = textTemplate.Text.Length > 3;
        }

        private void DialogAdvancedStyling_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel, the close box or any other close without OK rolls back the changes already
            // written by the option handlers and preview.
            if (!_okClicked)
            {
                RestoreProjectSettings();
            }
            _parentCtrl.AdvancedStylingOpened = false;
        }

        private void textTemplate_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Key handling goes to the main dialog's shared text-box handler.
            _mainDlg.TextBox_KeyPress(sender, e);
        }
    }
}
