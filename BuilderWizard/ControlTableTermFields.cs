/*
 * A wizard stage that lets the user pick which table columns supply the term, its alternates and
 * its definitions, and which delimiters split the term column into extra alternates.
 * CopyProjectToForm loads the shared TermFieldsSelectionLogic into the controls, and
 * CopyFormToProject writes them back. FinalizeStage validates and then saves. The column-selection
 * dialog reports its choices back through UpdateControl. The definitions list can be edited only
 * while the project uses the simple template; otherwise it shows placeholder lines and stays
 * disabled. Both copy methods do nothing when called off the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using BuildProject;

namespace BuilderWizard
{
    public partial class ControlTableTermFields : UserControl, GlossaryGeneration.IFieldsCollectionCallback, IWizardStageControl
    {
        /* Public members of the control */
        public TermFieldsSelectionLogic projectFields;
        /// <summary>
        /// Host dialog; Load asks it to re-check the Preview button once the form holds the
        /// project's values.
        /// </summary>
        public MainDialog mainDlg;

        /// <summary>
        /// Connector configuration control placed inside panelTableSource on Load; when null the
        /// panel stays empty.
        /// </summary>
        private UserControl _controlConnectorConfig;
        /// <summary>
        /// True while MoveDefinition removes and re-inserts an item, so the selection events those
        /// steps raise don't re-evaluate the move buttons halfway through.
        /// </summary>
        private bool _isMovingItem;
        /// <summary>
        /// Changed only through AdvancedStylingOpened; while true, the Advanced styling button does
        /// nothing.
        /// </summary>
        private bool _isAdvancedStylingOpened = false;

        /// <summary>
        /// Only stores references; the controls are filled from the project later, in Load.
        /// </summary>
        public ControlTableTermFields(TermFieldsSelectionLogic projFields, UserControl ctrlConnectorConfig, MainDialog dlg)
        {
            InitializeComponent();
            projectFields = projFields;
            _controlConnectorConfig = ctrlConnectorConfig;
            mainDlg = dlg;
        }

        /// <summary>
        /// Order matters: the form is filled from the project before mainDlg re-checks Preview, so
        /// that check sees the loaded values.
        /// </summary>
        private void ControlTableTermFields_Load(object sender, EventArgs e)
        {
            if (_controlConnectorConfig != null)
            {
                panelTableSource.Controls.Add(_controlConnectorConfig);
            }

            CopyProjectToForm();

            mainDlg.TryEnablePreview();   // see if the controls in this form have some effect on the controls on mainDlg (perhaps enable the Preview button now/later)
        }




        //////////////////////////////////////
        // Public methods and properties

        public TermFieldsSelectionLogic.CXMLAbleFieldsList<TermFieldsSelectionLogic.CFieldPropBase> AllFields { get { return projectFields.m_salFieldsCollection; } }

        /// <summary>
        /// For a DropDownList combo, Text is the selected item's name or empty when nothing is
        /// selected; the comparison is exact and case-sensitive.
        /// </summary>
        public bool IsTermField(string field)
        {
            return (field == comboTerm.Text);
        }
        /// <summary>
        /// Items are strings, so Contains does a case-sensitive match on the column name.
        /// </summary>
        public bool IsAltField(string field)
        {
            return listAlternates.Items.Contains(field);
        }
        /// <summary>
        /// In user-defined template mode the list holds placeholder sentences, so a real column
        /// name won't match then.
        /// </summary>
        public bool IsDefinitionField(string field)
        {
            return listDefinitions.Items.Contains(field);
        }

        /// <summary>
        /// Called back by the column-selection dialog with the full new list, which replaces the
        /// old one. Any mode other than Alternates or Definition is ignored. Each entry is cast to
        /// string, so a non-string entry throws. Clearing the list drops the selection, so
        /// EnableMoveButtons then disables both move buttons.
        /// </summary>
        public void UpdateControl(DialogSelectTableFields.FormMode mode, IList fields)
        {
            ListBox list = null;
            Button button = null;

            switch (mode)
            {
                case DialogSelectTableFields.FormMode.Alternates:
                    list = listAlternates;
                    button = buttonAlternates;
                    break;

                case DialogSelectTableFields.FormMode.Definition:
                    list = listDefinitions;
                    button = buttonDefinitions;
                    break;

                default:
                    return;
            }

            list.Items.Clear();
            foreach (string s in fields)
            {
                list.Items.Add(s);
            }

            // rename button
            UpdateButtonText(button, list);
            EnableMoveButtons();
        }

        /// <summary>
        /// Term selection: a stored name that is found is selected; a stored name that isn't found
        /// leaves nothing selected; no stored name selects the first column; an empty column list
        /// selects nothing.
        /// </summary>
        public void CopyProjectToForm()
        {
            if (comboTerm.InvokeRequired)
            {
                return;
            }

            comboTerm.Items.Clear();
            listAlternates.Items.Clear();
            listDefinitions.Items.Clear();

            foreach (TermFieldsSelectionLogic.CFieldPropBase field in projectFields.m_salFieldsCollection)
            {
                string bsField = field.Name;
                comboTerm.Items.Add(bsField);
            }

            if (!string.IsNullOrEmpty(projectFields.m_strTermField))
            {
                // FindStringExact matches the whole name, case-insensitively. It returns -1 when
                // nothing matches, which leaves no term selected.
                int iIndex = comboTerm.FindStringExact(projectFields.m_strTermField);
                comboTerm.SelectedIndex = iIndex;
            }
            else if (comboTerm.Items.Count > 0)
            {
                comboTerm.SelectedIndex = 0;
            }

            // Alternate names are listed as stored, without checking them against the table's
            // columns.
            foreach (TermFieldsSelectionLogic.CAlternateFieldProps alternate_field in projectFields.m_salAlternateFields)
            {
                string bsField = alternate_field.Name;
                listAlternates.Items.Add(bsField);
            }

            // if template is empty -> make simple template
            FillListOfDefinitions();
                
            UpdateButtonText(buttonAlternates, listAlternates);
            UpdateButtonText(buttonDefinitions, listDefinitions);

            // Advanced styles
            checkUseDelimiters.Checked = projectFields.m_bAddTermWordsAsAlternates;
            // The delimiter boxes are reset only when splitting is on; when it is off they keep
            // their previous state. Each character ticks its box, and any other character goes to
            // Other. textOther holds one character, so with several such characters the last one
            // wins. Example: " ,#" ticks Space and Comma and puts "#" in Other.
            if (projectFields.m_bAddTermWordsAsAlternates)
            {
                checkSpace.Checked = false;
                checkComma.Checked = false;
                checkSemicolon.Checked = false;
                checkOther.Checked = false;
                textOther.Text = string.Empty;

                foreach (char c in projectFields.m_strSplitDelimiters)
                {
                    switch (c)
                    {
                        case ' ':
                            checkSpace.Checked = true;
                            break;
                        case ',':
                            checkComma.Checked = true;
                            break;
                        case ';':
                            checkSemicolon.Checked = true;
                            break;
                        default:
                            checkOther.Checked = true;
                            textOther.Text = "" + c;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Alternates are rebuilt as new entries that carry only a name, so any other properties
        /// the old entries held are not kept.
        /// </summary>
        public void CopyFormToProject()
        {
            if (comboTerm.InvokeRequired)
            {
                return;
            }

            // term field
            projectFields.m_strTermField = comboTerm.Text;

            // alternate fields
            projectFields.m_salAlternateFields.Clear();
            foreach (object obj in listAlternates.Items)
            {
                TermFieldsSelectionLogic.CAlternateFieldProps newField = new TermFieldsSelectionLogic.CAlternateFieldProps();
                newField.Name = obj as string;
                projectFields.m_salAlternateFields.Add(newField);
            }

            // definition fields
            SaveListOfDefinitions();

            // Advanced styles
            projectFields.m_strSplitDelimiters = string.Empty;
            // The string is built in a fixed order: space, comma, semicolon, then the Other
            // character. Example: Space plus Other "#" gives " #". When splitting is off it stays
            // empty.
            projectFields.m_bAddTermWordsAsAlternates = checkUseDelimiters.Checked;
            if (projectFields.m_bAddTermWordsAsAlternates)
            {
                if (checkSpace.Checked) { projectFields.m_strSplitDelimiters += " "; }
                if (checkComma.Checked) { projectFields.m_strSplitDelimiters += ","; }
                if (checkSemicolon.Checked) { projectFields.m_strSplitDelimiters += ";"; }
                // If Other is ticked with an empty text box, this adds nothing.
                if (checkOther.Checked) { projectFields.m_strSplitDelimiters += textOther.Text; }
            }
        }

        /// <summary>
        /// Simple-template mode regenerates the template from the project's definition fields and
        /// lists those fields. User-defined mode disables the list and buttons and shows four
        /// explanatory lines. Those lines count as items, so ValidateForm's empty-list check passes
        /// in that mode.
        /// </summary>
        public void FillListOfDefinitions()
        {
            listDefinitions.Items.Clear();
            if (!projectFields.m_bUseUserDefinedTemplate)
            {
                projectFields.m_strDefinitionTemplate = projectFields.CreateSimpleDefinitionTemplate();

                buttonDown.Enabled = true;
                buttonUp.Enabled = true;
                buttonDefinitions.Enabled = true;
                listDefinitions.Enabled = true;

                foreach (TermFieldsSelectionLogic.CDefinitionFieldProps field in projectFields.m_salDefinitionFields)
                {
                    string bsField = field.Name;
                    listDefinitions.Items.Add(bsField);
                }
            }
            else
            {
                buttonDown.Enabled = false;
                buttonUp.Enabled = false;
                buttonDefinitions.Enabled = false;
                listDefinitions.Enabled = false;

                listDefinitions.Items.Add("Columns are defined in the 'Advanced styling'");
                listDefinitions.Items.Add("HTML template.");
                listDefinitions.Items.Add("Select 'Use simple template' in the 'Advanced");
                listDefinitions.Items.Add("styling' dialog to enable the selection here.");
            }
        }

        /// <summary>
        /// Only in simple-template mode, where the list holds real column names. The fields are
        /// rebuilt in list order, each with the project-wide escape setting, and the template is
        /// then regenerated to match that order. In user-defined mode the project is left
        /// untouched, so the placeholder lines are never saved.
        /// </summary>
        private void SaveListOfDefinitions()
        {
            if (!projectFields.m_bUseUserDefinedTemplate)
            {
                bool bEscape = projectFields.EscapeFieldValues;

                projectFields.m_salDefinitionFields.Clear();
                foreach (object obj in listDefinitions.Items)
                {
                    TermFieldsSelectionLogic.CDefinitionFieldProps newField = new TermFieldsSelectionLogic.CDefinitionFieldProps();
                    newField.Name = obj as string;
                    newField.EscapeFieldValue = bEscape;
                    projectFields.m_salDefinitionFields.Add(newField);
                }
                projectFields.m_strDefinitionTemplate = projectFields.CreateSimpleDefinitionTemplate();
            }
        }

        /////////////////////////////
        // Events from Form controls
        private void buttonAlternates_Click(object sender, EventArgs e)
        {
            // Modal. The dialog receives this control, which implements the callback interface it
            // reports its selection through.
            DialogSelectTableFields selectFieldsDlg = new DialogSelectTableFields(this, DialogSelectTableFields.FormMode.Alternates);
            selectFieldsDlg.ShowDialog();
        }

        private void buttonDefinitions_Click(object sender, EventArgs e)
        {
            DialogSelectTableFields selectFieldsDlg = new DialogSelectTableFields(this, DialogSelectTableFields.FormMode.Definition);
            selectFieldsDlg.ShowDialog();
        }

        #region IWizardStageControl Members

        /// <summary>
        /// Both refresh and reset simply reload the form from the project.
        /// </summary>
        public void UpdateFields()
        {
            CopyProjectToForm();
        }
        public void ResetFields()
        {
            UpdateFields();
        }

        /// <summary>
        /// A failed validation saves nothing and returns false. Otherwise the form is copied to the
        /// project. The result equals validate, so a call with false saves and still returns false.
        /// </summary>
        public bool FinalizeStage(bool validate)
        {
            if(validate && !ValidateForm()) return false;
            CopyFormToProject();
            return validate;
        }

        public string StageTitle { get { return "Data Table"; } }

        #endregion

        /// <summary>
        /// Checks run in order and stop at the first failure, which shows a message. The delimiter
        /// check needs, when splitting is on, at least one of Space, Comma or Semicolon, or Other
        /// with a character. Only after every check passes does it change the form, by taking the
        /// term out of the alternates list.
        /// </summary>
        private bool ValidateForm()
        {
            // Term
            if (string.IsNullOrEmpty(comboTerm.Text))
            {
                MessageBox.Show("Please select a term field", Application.ProductName);
                return false;
            }
            // Definition
            if (listDefinitions.Items.Count == 0)
            {
                MessageBox.Show("Please select any Definition column(s)", Application.ProductName);
                return false;
            }

            // Alternates
            if (checkUseDelimiters.Checked &&
                !checkComma.Checked &&
                !checkSemicolon.Checked &&
                !checkSpace.Checked &&
                (!checkOther.Checked || string.IsNullOrEmpty(textOther.Text)))
            {
                MessageBox.Show("Please select any Split delimiter(s)", Application.ProductName);
                return false;
            }

            // remove term from alternate list (probably not needed, but sometimes users add term to alternate list)           
            if (listAlternates.Items.Contains(comboTerm.Text))
            {
                listAlternates.Items.Remove(comboTerm.Text);
            }

            return true;
        }

        /// <summary>
        /// "Change..." when the list has items, "Add..." when it is empty.
        /// </summary>
        private void UpdateButtonText(Button button, ListBox listCtrl)
        {
            string newText = (listCtrl.Items.Count > 0) ? "Change..." : "Add...";
            if (button.Text != newText)
            {
                button.Text = newText;
            }
        }

        private void buttonAdvanced_Click(object sender, EventArgs e)
        {
            if (!_isAdvancedStylingOpened)
            {
                // The dialog reads the project's fields, and its OK refills the list from them.
                CopyFormToProject();
                DialogAdvancedStyling styleDlg = new DialogAdvancedStyling(this);
                styleDlg.ShowDialog();
            }
        }

        /// <summary>
        /// Write-only; this setter is the only way to change the guard flag.
        /// </summary>
        public bool AdvancedStylingOpened
        {
            set { _isAdvancedStylingOpened = value; }
        }

        /// <summary>
        /// Shared by both arrow buttons. Example: A,B,C with B (index 1) selected, Down gives
        /// newIndex 2; RemoveAt(1) leaves A,C, Insert(2) gives A,C,B, and B stays selected. The
        /// bound checks stop the first item moving up and the last moving down.
        /// </summary>
        private void MoveDefinition(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if ((button == buttonUp) || (button == buttonDown))
            {
                int index = listDefinitions.SelectedIndex;
                int newIndex = (button == buttonUp) ? index - 1 : index + 1;

                // check all limits
                if ((index >= 0) && (newIndex >= 0) && (newIndex < listDefinitions.Items.Count) && (listDefinitions.SelectedItem != null))
                {
                    string text = listDefinitions.SelectedItem.ToString();
                    if (!string.IsNullOrEmpty(text))
                    {
                        _isMovingItem = true;
                        listDefinitions.Items.RemoveAt(index);
                        listDefinitions.Items.Insert(newIndex, text);
                        listDefinitions.SelectedIndex = newIndex;
                        _isMovingItem = false;
                    }
                }

                EnableMoveButtons();
            }
        }

        /// <summary>
        /// With no selection both buttons are off; with a single item it is both first and last, so
        /// both are off too.
        /// </summary>
        private void EnableMoveButtons()
        {
            bool isSelected = (listDefinitions.SelectedIndex >= 0);
            bool isFirstItemSelected = (listDefinitions.SelectedIndex == 0);
            bool isLastItemSelected = (listDefinitions.SelectedIndex == listDefinitions.Items.Count - 1);

            buttonUp.Enabled = isSelected && !isFirstItemSelected;
            buttonDown.Enabled = isSelected && !isLastItemSelected;
        }

        /// <summary>
        /// Skipped mid-move; MoveDefinition updates the buttons itself when the move finishes.
        /// </summary>
        private void listDefinitions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isMovingItem)
            {
                return;
            }
            EnableMoveButtons();
        }

        /// <summary>
        /// Only enables or disables the boxes; their ticks and the Other text are kept.
        /// </summary>
        private void checkUseDelimiters_CheckedChanged(object sender, EventArgs e)
        {
            bool isChecked = checkUseDelimiters.Checked;
            checkComma.Enabled = isChecked;
            checkOther.Enabled = isChecked;
            checkSemicolon.Enabled = isChecked;
            checkSpace.Enabled = isChecked;
            textOther.Enabled = isChecked;
        }

        /// <summary>
        /// Together with checkOther_CheckedChanged, this keeps Other in step with its text: typing
        /// a character ticks the box, and erasing it clears the tick.
        /// </summary>
        private void textOther_TextChanged(object sender, EventArgs e)
        {
            checkOther.Checked = !string.IsNullOrEmpty(textOther.Text);
        }

        /// <summary>
        /// Unticking clears the text. Ticking with no text leaves an empty Other, which
        /// ValidateForm treats as no delimiter.
        /// </summary>
        private void checkOther_CheckedChanged(object sender, EventArgs e)
        {
            if (!checkOther.Checked)
            {
                textOther.Text = string.Empty;
            }
        }


    }// class ControlTableTermFields
}// namespace BuilderWizard
