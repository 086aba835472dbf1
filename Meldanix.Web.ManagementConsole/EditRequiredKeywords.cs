/*
 * Edits the required keyword pairs against the XmlEditor it is given, keeping the pending changes
 * in memory until Save. The list view is loaded once from GetRequiredKeywords, each row tagged
 * with its RequiredKeywordItem. Add and Remove change the rows and record the change in one of two
 * lists, so adding and then removing the same pair cancels out. Save hands both lists to
 * SaveRequiredKeywords, and Cancel closes without writing anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Lists the web.config's required keywords (a query ID, or "*" for every query, and a keyword
    /// ID) and lets the user add and remove pairs; Save writes the changes to web.config.
    /// </summary>
    public class EditRequiredKeywords : Form
    {
        private readonly XmlEditor _xmleditor;
        /// <summary>
        /// Pairs added in this dialog that were not in the file, and pairs from the file removed in
        /// it; Save passes both to SaveRequiredKeywords.
        /// </summary>
        private readonly List<RequiredKeywordItem> _keysToAdd = new List<RequiredKeywordItem>();
        private readonly List<RequiredKeywordItem> _keysToRemove = new List<RequiredKeywordItem>();
        private readonly ListView lstKeywords = new ListView();
        private readonly TextBox txtQueryID = new TextBox();
        private readonly TextBox txtKeywordID = new TextBox();
        private readonly Button btnAdd = new Button();
        private readonly Button btnRemove = new Button();
        private readonly Button btnSave = new Button();
        private readonly Button btnCancel = new Button();

        public EditRequiredKeywords(XmlEditor xmleditor)
        {
            _xmleditor = xmleditor;

            Text = Localize.GetString("STR_RC_REQUIRED_KEYWORDS");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 330);

            lstKeywords.View = View.Details;
            lstKeywords.FullRowSelect = true;
            lstKeywords.HideSelection = false;
            lstKeywords.Columns.Add(Localize.GetString("STR_RC_QUERY_ID"), 160);
            lstKeywords.Columns.Add(Localize.GetString("STR_RC_KEYWORD_ID"), 160);
            lstKeywords.SetBounds(12, 12, 336, 190);
            foreach (RequiredKeywordItem item in _xmleditor.GetRequiredKeywords())
            {
                AddListItem(item);
            }
            Controls.Add(lstKeywords);

            btnRemove.Text = Localize.GetString("STR_RC_REMOVE");
            btnRemove.SetBounds(273, 208, 75, 23);
            btnRemove.Click += btnRemove_Click;
            Controls.Add(btnRemove);

            DialogLayout.AddRow(this, Localize.GetString("STR_RC_QUERY_ID"), txtQueryID, 240);
            DialogLayout.AddRow(this, Localize.GetString("STR_RC_KEYWORD_ID"), txtKeywordID, 266);
            // AddRow would make both boxes 228 wide, from x 120 to 348, over the Add button at x
            // 273; 147 ends them at 267.
            txtQueryID.Width = txtKeywordID.Width = 147;
            btnAdd.Text = Localize.GetString("STR_RC_ADD");
            btnAdd.SetBounds(273, 264, 75, 23);
            btnAdd.Click += btnAdd_Click;
            Controls.Add(btnAdd);

            btnSave.Text = Localize.GetString("STR_RC_SAVE");
            btnSave.SetBounds(192, 298, 75, 23);
            btnSave.Click += btnSave_Click;
            btnCancel.Text = Localize.GetString("STR_RC_CANCEL");
            btnCancel.SetBounds(273, 298, 75, 23);
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(btnSave);
            Controls.Add(btnCancel);
            CancelButton = btnCancel;
        }

        private void AddListItem(RequiredKeywordItem item)
        {
            // The Tag keeps the item object itself, so Remove can find it in _keysToAdd by the
            // same instance.
            lstKeywords.Items.Add(new ListViewItem(new[] { item.QueryID, item.KeywordID }) { Tag = item });
        }

        private bool IsListed(string queryID, string keywordID)
        {
            return lstKeywords.Items.Cast<ListViewItem>().Any(listItem =>
            {
                var item = (RequiredKeywordItem)listItem.Tag;
                // The query ID is matched ignoring case, the keyword ID exactly; both are the
                // trimmed text as typed, so "012" and "12" count as different pairs.
                return string.Equals(item.QueryID, queryID, StringComparison.OrdinalIgnoreCase) && item.KeywordID == keywordID;
            });
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string queryID = txtQueryID.Text.Trim();
            string keywordID = txtKeywordID.Text.Trim();
            long id;
            // The same rule GetRequiredKeywords reads by: a query ID is an integer or "*", a
            // keyword ID an integer.
            if ((queryID != "*" && !long.TryParse(queryID, out id)) || !long.TryParse(keywordID, out id))
            {
                MessageBox.Show(Localize.GetString("STR_RC_MISSING_REQUIRED_VALUE"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // A pair already shown is ignored with no message, and the boxes keep their text.
            if (IsListed(queryID, keywordID))
            {
                return;
            }

            var item = new RequiredKeywordItem(queryID, keywordID);
            // A pair removed earlier in this dialog is simply kept.
            RequiredKeywordItem removed = _keysToRemove.FirstOrDefault(r => r.QueryID == queryID && r.KeywordID == keywordID);
            if (removed != null)
            {
                _keysToRemove.Remove(removed);
            }
            else
            {
                _keysToAdd.Add(item);
            }
            AddListItem(item);
            txtQueryID.Text = txtKeywordID.Text = string.Empty;
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // ToList takes a copy because removing rows changes SelectedItems during the loop.
            foreach (ListViewItem listItem in lstKeywords.SelectedItems.Cast<ListViewItem>().ToList())
            {
                var item = (RequiredKeywordItem)listItem.Tag;
                // A pair added in this dialog is just dropped from _keysToAdd, since the file
                // never had it; any other pair is queued for removal.
                if (!_keysToAdd.Remove(item))
                {
                    _keysToRemove.Add(item);
                }
                lstKeywords.Items.Remove(listItem);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // With no pending changes nothing is written, but the dialog still closes with OK.
            if (_keysToAdd.Count > 0 || _keysToRemove.Count > 0)
            {
                _xmleditor.SaveRequiredKeywords(_keysToAdd, _keysToRemove);
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
