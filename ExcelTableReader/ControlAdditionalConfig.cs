/*
 * Keeps the parent ExcelReader's string setting for using the first row as column names in step
 * with a checkbox: the setting is read in on Load and written back by CopySettingsFromControl.
 * Toggling swaps the picture and refreshes the parent's fields. On failure the error is reported
 * and the box is flipped back.
 */
using System;
using System.Windows.Forms;

namespace ExcelTableReader
{
    public partial class ControlAdditionalConfig : UserControl
    {
        private ExcelReader _parentExcelReader;
        /// <summary>
        /// Set only while the checkbox is being reverted, so the CheckedChanged event that follows
        /// is ignored.
        /// </summary>
        private bool _isUndo;

        public ControlAdditionalConfig(ExcelReader parentExcelReader)
        {
            InitializeComponent();
            _parentExcelReader = parentExcelReader;
        }

        #region Properties

        public bool ShowColumnNames
        {
            get { return checkColumnNames.Checked; }
            set { checkColumnNames.Checked = value; }
        }

        #endregion Properties

        public void CopySettingsToControl()
        {
            // Null or any text other than "False" (case-insensitive) checks the box, e.g. "false"
            // unchecks and "yes" checks.
            checkColumnNames.Checked = _parentExcelReader.ShowColumnNames == null ||
                                       String.Compare(_parentExcelReader.ShowColumnNames, "False", true) != 0;
        }

        public void CopySettingsFromControl()
        {
            // Stored as the text "True" or "False".
            _parentExcelReader.ShowColumnNames = checkColumnNames.Checked.ToString();
        }

        private void checkColumnNames_CheckedChanged(object sender, EventArgs e)
        {
            if (_isUndo)
                return;

            try
            {
                pictureFirstRow.Image = checkColumnNames.Checked ? pictureChecked.Image : pictureUnchecked.Image;
                _parentExcelReader.UpdateFieldsExcel(false);
            }
            catch (Exception ex)
            {
                _parentExcelReader.exceptionsHandler.OutException(ex);
                _isUndo = true;
                // Reverting raises CheckedChanged again, and _isUndo makes it return at once.
                checkColumnNames.Checked = !checkColumnNames.Checked;
                _isUndo = false;
            }
        }

        private void ControlAdditionalConfig_Load(object sender, EventArgs e)
        {
            CopySettingsToControl();
        }
    }
}
