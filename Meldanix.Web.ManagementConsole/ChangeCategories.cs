/*
 * Lets the user move one key from one category to another. The caller fills both drop-downs with
 * setCategories, then shows the dialog. Picking a Move From category loads that category's keys
 * through the XmlEditor. Add puts a new name into the Move To list only. OK closes with an OK
 * result once both categories are chosen, and the caller then reads the three getters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    public partial class ChangeCategories : Form
    {
        /// <summary>
        /// Built from the constructor's paths and used only to look up the keys of the selected
        /// Move From category.
        /// </summary>
        XmlEditor _xmleditor = null;

        #region Constructor

        public ChangeCategories(String webConfigPath, String schemaPath, AssemblyProxy assembly)
        {
            InitializeComponent();
            _xmleditor = new XmlEditor(webConfigPath, schemaPath, assembly, null);
        }

        #endregion

        #region Event Handlers

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            if (lstMoveFrom.SelectedItem == null || lstMoveTo.SelectedItem == null ||
                String.IsNullOrEmpty(lstMoveFrom.SelectedItem.ToString()) || String.IsNullOrEmpty(lstMoveTo.SelectedItem.ToString()))
            {
                MessageBox.Show(Localize.GetString("STR_RC_MISSING_REQUIRED_VALUE"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // The caller's ShowDialog returns this result; Cancel instead returns Cancel
                // through the button's own DialogResult.
                this.DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void AddBtn_Click(object sender, EventArgs e)
        {
            String newCategory = txtName.Text;

            // Items.Contains compares with string equality, so a name differing only in case
            // counts as new.
            if (lstMoveTo.Items.Contains(newCategory))
            {
                MessageBox.Show(Localization.Strings.GetString("STR_RC_CATEGORY_ALREADY_EXISTS", newCategory), Localize.GetString("STR_RC_DUPLICATE_CATEGORIES"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                lstMoveTo.Items.Add(newCategory);
                lstMoveTo.SelectedItem = newCategory;
                lstMoveTo.SelectedItem = newCategory;

                txtName.Text = String.Empty;
            }
        }

        /// <summary>
        /// Each drop-down gets its own array from ToArray, so later adds to Move To do not appear
        /// in Move From.
        /// </summary>
        public void setCategories(List<String> categoryList)
        {
            lstMoveFrom.Items.AddRange(categoryList.ToArray());
            lstMoveTo.Items.AddRange(categoryList.ToArray());
        }

        private void categoryDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            String oldCategory = lstMoveFrom.SelectedItem.ToString();

            // Clears first so keys from the previously chosen category do not remain in the list.
            lstKey.Items.Clear();
            String[] keys = _xmleditor.GetKeysFromCategory(oldCategory);
            lstKey.Items.AddRange(keys);
            lstKey.SelectedIndex = 0;
        }

        #endregion

        #region Member Properties
        /// <summary>
        /// These read the live selections, so call them after the dialog returns OK.
        /// </summary>
        public String getKey()
        {
            return lstKey.SelectedItem.ToString();
        }

        public String getOldCategory()
        {
            return lstMoveFrom.SelectedItem.ToString();
        }

        public String getNewCategory()
        {
            return lstMoveTo.SelectedItem.ToString();
        }
        #endregion
    }
}
