/*
 * Lets the user pick columns for one role of the parent field control. The constructor lists every
 * field the parent exposes and preselects those already holding the role that matches the mode. OK
 * hands the selection and mode back to the parent through UpdateControl.
 */
using System;
using System.Windows.Forms;

namespace BuilderWizard
{
    public partial class DialogSelectTableFields : Form
    {
        public enum FormMode { Undefined, Alternates, Definition };

        #region 'Members'
        ControlTableTermFields _parentTableTermFields;
        FormMode _mode;
        #endregion 

        #region 'Overloads and ctors'
        public DialogSelectTableFields(ControlTableTermFields parent, FormMode mode)
        {
            InitializeComponent();
            this._parentTableTermFields = parent;
            _mode = mode;

            this.listColumns.BeginUpdate();
            foreach (BuildProject.TermFieldsSelectionLogic.CFieldPropBase theField in _parentTableTermFields.AllFields)
            {
                string sName = theField.Name;
                bool isSelected = false;
                // A field is preselected only when its existing role matches the dialog mode, so
                // in Alternates mode a definition-only field starts unselected. Undefined mode
                // preselects nothing.
                if (_parentTableTermFields.IsAltField(sName))
                {
                    isSelected |= _mode == FormMode.Alternates;
                }
                if (_parentTableTermFields.IsDefinitionField(sName))
                {
                    isSelected |= _mode == FormMode.Definition;
                }

                int idx = listColumns.Items.Add(sName);
                listColumns.SetSelected(idx, isSelected);
            }
            this.listColumns.EndUpdate();
        }
        #endregion

        #region 'Event handlers'
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Cancel closes through CancelButton and never reaches here, so the parent is only
            // updated on OK.
            this._parentTableTermFields.UpdateControl(this._mode, listColumns.SelectedItems);
            this.Close();
        }
        #endregion
    }
}
