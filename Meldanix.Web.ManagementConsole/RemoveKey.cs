/*
 * Shows a modal form with two drop-down lists: schema categories, filled by the caller, and the
 * keys of the chosen category. Choosing a category asks the XmlEditor for that category's keys and
 * refills the key list, selecting the first key if there is one. OK accepts only when both lists
 * have a selection. After that, the caller reads the choice through getCategoryName and
 * getKeyName.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Asks which key of which schema category to remove. OK closes only with both chosen; the
    /// caller then removes the key from the schema and from web.config.
    /// </summary>
    public class RemoveKey : Form
    {
        /// <summary>
        /// Built from the same paths and assembly the caller passes in, and used here only to list
        /// the keys of a category.
        /// </summary>
        private readonly XmlEditor _xmleditor;
        private readonly ComboBox lstCategory = new ComboBox();
        private readonly ComboBox lstKey = new ComboBox();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();

        public RemoveKey(String webConfigPath, String schemaPath, AssemblyProxy assembly)
        {
            _xmleditor = new XmlEditor(webConfigPath, schemaPath, assembly, null);

            Text = Localize.GetString("STR_RC_REMOVE_KEY");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 110);

            // DropDownList allows only the listed items, so SelectedItem stays null until a choice
            // is made.
            lstCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            lstCategory.SelectedIndexChanged += lstCategory_SelectedIndexChanged;
            lstKey.DropDownStyle = ComboBoxStyle.DropDownList;
            DialogLayout.AddRow(this, Localize.GetString("STR_RC_CATEGORY"), lstCategory, 12);
            DialogLayout.AddRow(this, Localize.GetString("STR_RC_KEY"), lstKey, 42);

            btnOK.Text = Localize.GetString("STR_RC_OK");
            btnOK.SetBounds(192, 76, 75, 23);
            btnOK.Click += btnOK_Click;
            btnCancel.Text = Localize.GetString("STR_RC_CANCEL");
            btnCancel.SetBounds(273, 76, 75, 23);
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Appends to any items already there, so call it once, before the dialog is shown.
        /// </summary>
        public void setCategories(List<String> categoryList)
        {
            lstCategory.Items.AddRange(categoryList.ToArray());
        }

        /// <summary>
        /// Call this only after the dialog returns OK, because btnOK_Click has then made sure both
        /// selections are set.
        /// </summary>
        public String getKeyName()
        {
            return lstKey.SelectedItem.ToString();
        }

        public String getCategoryName()
        {
            return lstCategory.SelectedItem.ToString();
        }

        private void lstCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list is cleared first so that keys from the previously chosen category do not
            // remain.
            lstKey.Items.Clear();
            lstKey.Items.AddRange(_xmleditor.GetKeysFromCategory(lstCategory.SelectedItem.ToString()));
            // If a category has no keys, the key selection stays null and OK refuses the input.
            if (lstKey.Items.Count > 0)
            {
                lstKey.SelectedIndex = 0;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Both a category and a key are required. Missing either keeps the dialog open with an
            // error.
            if (lstCategory.SelectedItem == null || lstKey.SelectedItem == null)
            {
                MessageBox.Show(Localize.GetString("STR_RC_MISSING_REQUIRED_VALUE"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
