/*
 * Collects a category, key, new type and, for an enumeration, its values, without writing anything
 * itself. The caller fills the categories with setCategories, shows the dialog and, on OK, reads
 * getKey, getNewType and getEnumVals. Choosing a category asks the XmlEditor built from the
 * web.config path for that category's keys and selects the first, which in turn shows that key's
 * current type. Choosing a type turns the enumeration value controls on or off.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Asks for a key of a schema category and the schema type it should have: string, int,
    /// boolean or an enumeration of listed values. The caller then changes the key's type.
    /// </summary>
    public class EditKeyType : Form
    {
        /// <summary>
        /// Reads keys and their types from the web.config given to the constructor; this dialog
        /// only queries it.
        /// </summary>
        private readonly XmlEditor _xmleditor;
        private readonly ComboBox lstCategory = new ComboBox();
        private readonly ComboBox lstKey = new ComboBox();
        private readonly Label lblCurrentType = new Label();
        private readonly ComboBox lstNewType = new ComboBox();
        private readonly TextBox txtValue = new TextBox();
        private readonly Button btnAddValue = new Button();
        private readonly Button btnRemoveValue = new Button();
        private readonly ListBox lstValues = new ListBox();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();

        /// <summary>
        /// The types ChangeKeyType writes: the schema's xs: types, and "enumeration".
        /// </summary>
        private static readonly string[] _types = { "string", "int", "boolean", "enumeration" };

        public EditKeyType(String webConfigPath, AssemblyProxy assembly)
        {
            _xmleditor = new XmlEditor(webConfigPath, assembly, null);

            Text = Localize.GetString("STR_RC_EDIT_KEY_TYPE");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 300);

            lstCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            lstCategory.SelectedIndexChanged += lstCategory_SelectedIndexChanged;
            lstKey.DropDownStyle = ComboBoxStyle.DropDownList;
            lstKey.SelectedIndexChanged += lstKey_SelectedIndexChanged;
            lstNewType.DropDownStyle = ComboBoxStyle.DropDownList;
            // The options are the _types strings themselves, so getNewType returns one of them
            // verbatim and IsEnumeration compares against the literal text.
            lstNewType.Items.AddRange(_types);
            lstNewType.SelectedIndexChanged += (sender, e) => EnableValues();
            // Rows are 30 pixels apart; AddRow stretches each control from x 120 to 12 pixels
            // short of the 360-wide client area, so to 348.
            DialogLayout.AddRow(this, Localize.GetString("STR_RC_CATEGORY"), lstCategory, 12);
            DialogLayout.AddRow(this, Localize.GetString("STR_RC_KEY"), lstKey, 42);
            DialogLayout.AddRow(this, Localize.GetString("STR_RC_CURRENT_TYPE"), lblCurrentType, 72);
            DialogLayout.AddRow(this, Localize.GetString("STR_RC_NEW_TYPE"), lstNewType, 102);

            txtValue.SetBounds(120, 132, 150, 20);
            btnAddValue.Text = Localize.GetString("STR_RC_ADD");
            btnAddValue.SetBounds(276, 131, 72, 23);
            btnAddValue.Click += btnAddValue_Click;
            lstValues.SetBounds(120, 160, 150, 96);
            btnRemoveValue.Text = Localize.GetString("STR_RC_REMOVE");
            btnRemoveValue.SetBounds(276, 160, 72, 23);
            btnRemoveValue.Click += (sender, e) =>
            {
                if (lstValues.SelectedItem != null)
                {
                    lstValues.Items.Remove(lstValues.SelectedItem);
                }
            };
            Controls.Add(txtValue);
            Controls.Add(btnAddValue);
            Controls.Add(lstValues);
            Controls.Add(btnRemoveValue);

            btnOK.Text = Localize.GetString("STR_RC_OK");
            btnOK.SetBounds(192, 266, 75, 23);
            btnOK.Click += btnOK_Click;
            btnCancel.Text = Localize.GetString("STR_RC_CANCEL");
            btnCancel.SetBounds(273, 266, 75, 23);
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            // No type is selected yet, so IsEnumeration is false and the value controls start
            // disabled.
            EnableValues();
        }

        /// <summary>
        /// Call before showing the dialog; no category is selected, so the key list stays empty
        /// until the user picks one.
        /// </summary>
        public void setCategories(List<String> categoryList)
        {
            lstCategory.Items.AddRange(categoryList.ToArray());
        }

        /// <summary>
        /// Read only after OK: SelectedItem is null until a key is chosen, and btnOK_Click refuses
        /// to close with OK while it is.
        /// </summary>
        public String getKey()
        {
            return lstKey.SelectedItem.ToString();
        }

        public String getNewType()
        {
            return lstNewType.SelectedItem.ToString();
        }

        /// <summary>
        /// The values of the new enumeration, in list order; empty for the other types.
        /// </summary>
        public List<String> getEnumVals()
        {
            List<String> values = new List<String>();
            // Values left in the list after switching to another type are not returned.
            if (IsEnumeration)
            {
                foreach (object value in lstValues.Items)
                {
                    values.Add(value.ToString());
                }
            }
            return values;
        }

        private bool IsEnumeration
        {
            // With nothing selected the as-cast gives null, which String.Compare ranks before
            // "enumeration", so the result is false; the match ignores case.
            get { return String.Compare(lstNewType.SelectedItem as String, "enumeration", StringComparison.OrdinalIgnoreCase) == 0; }
        }

        private void EnableValues()
        {
            txtValue.Enabled = btnAddValue.Enabled = lstValues.Enabled = btnRemoveValue.Enabled = IsEnumeration;
        }

        private void lstCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the old keys and type first means a category with no keys leaves the key
            // list empty and the current type blank.
            lstKey.Items.Clear();
            lblCurrentType.Text = String.Empty;
            lstKey.Items.AddRange(_xmleditor.GetKeysFromCategory(lstCategory.SelectedItem.ToString()));
            if (lstKey.Items.Count > 0)
            {
                // Selecting the first key fires lstKey_SelectedIndexChanged, which fills the
                // current type label.
                lstKey.SelectedIndex = 0;
            }
        }

        private void lstKey_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblCurrentType.Text = _xmleditor.GetKeyType(lstKey.SelectedItem.ToString());
        }

        private void btnAddValue_Click(object sender, EventArgs e)
        {
            String value = txtValue.Text.Trim();
            // Empty text and exact duplicates are ignored and stay in the box; Contains compares
            // strings case-sensitively, so "A" and "a" are both kept.
            if (value.Length > 0 && !lstValues.Items.Contains(value))
            {
                lstValues.Items.Add(value);
                txtValue.Text = String.Empty;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // An enumeration needs at least one value to be a usable type.
            if (lstKey.SelectedItem == null || lstNewType.SelectedItem == null || (IsEnumeration && lstValues.Items.Count == 0))
            {
                MessageBox.Show(Localize.GetString("STR_RC_MISSING_REQUIRED_VALUE"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Setting DialogResult to OK is what the caller checks before reading the results.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
