/*
 * Lays out every control in code at fixed pixel offsets, with one AddRow helper placing each label
 * beside its input. The public properties read straight from the controls, trimming any text, so
 * the caller reads them after ShowDialog returns OK. btnSave_Click runs its checks in a set order:
 * name, then display name, then uniqueness. It stops at the first failure with a message box and
 * leaves the dialog open for correction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Meldanix.Applications.Web.UI.Menu;
using Meldanix.Localization;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Asks for a new navigation panel context: its name, display name, display order and whether
    /// it is enabled. Save closes with OK only when the name and display name are valid and no
    /// context has the name yet; the caller then reads the properties and writes web.config.
    /// </summary>
    public class AddContext : Form
    {
        private readonly List<ContextMenuOption> _contexts;
        private readonly TextBox txtName = new TextBox();
        private readonly TextBox txtDisplayName = new TextBox();
        private readonly NumericUpDown numOrder = new NumericUpDown();
        private readonly CheckBox chkEnabled = new CheckBox();
        private readonly Button btnSave = new Button();
        private readonly Button btnCancel = new Button();

        /// <summary>
        /// The display order offered is one past the highest one given.
        /// </summary>
        public AddContext(List<ContextMenuOption> contexts, int highestDisplayOrder)
        {
            // A null list is treated as empty, so the duplicate check in btnSave_Click then finds
            // nothing.
            _contexts = contexts ?? new List<ContextMenuOption>();

            Text = Localize.GetString("STR_RC_ADD_CONTEXT");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 170);

            AddRow(Localize.GetString("STR_RC_NAME"), txtName, 12);
            AddRow(Localize.GetString("STR_RC_DISPLAY_NAME"), txtDisplayName, 42);
            // NumericUpDown's default Maximum is 100, and setting Value above Maximum throws.
            // Maximum is therefore raised before Value is assigned; for example, a highest order
            // of 150 offers 151.
            numOrder.Maximum = int.MaxValue;
            numOrder.Value = highestDisplayOrder + 1;
            AddRow(Localize.GetString("STR_RC_DISPLAY_ORDER"), numOrder, 72);
            chkEnabled.Text = Localize.GetString("STR_RC_ENABLED");
            chkEnabled.Checked = true;
            chkEnabled.SetBounds(120, 102, 228, 20);
            Controls.Add(chkEnabled);

            btnSave.Text = Localize.GetString("STR_RC_SAVE");
            btnSave.SetBounds(192, 136, 75, 23);
            btnSave.Click += btnSave_Click;
            btnCancel.Text = Localize.GetString("STR_RC_CANCEL");
            btnCancel.SetBounds(273, 136, 75, 23);
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(btnSave);
            Controls.Add(btnCancel);
            AcceptButton = btnSave;
            CancelButton = btnCancel;
        }

        public string ContextName { get { return txtName.Text.Trim(); } }

        public new string DisplayName { get { return txtDisplayName.Text.Trim(); } }

        /// <summary>
        /// The cast fits because Maximum is int.MaxValue.
        /// </summary>
        public int DisplayOrder { get { return (int)numOrder.Value; } }

        public bool ContextEnabled { get { return chkEnabled.Checked; } }

        /// <summary>
        /// Each label sits 3 pixels lower than its input so the two line up; inputs all start at x
        /// 120 and end at x 348.
        /// </summary>
        private void AddRow(string label, Control control, int top)
        {
            var lbl = new Label { Text = label, AutoSize = false };
            lbl.SetBounds(12, top + 3, 104, 20);
            control.SetBounds(120, top, 228, 20);
            Controls.Add(lbl);
            Controls.Add(control);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The checks see the trimmed text, so leading or trailing spaces never reach
            // validation or web.config.
            if (!Validation.IsValidName(ContextName))
            {
                MessageBox.Show(Localize.GetString("STR_RC_PLEASE_ENTER_A_NAME"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (!Validation.IsValidDisplayName(DisplayName))
            {
                MessageBox.Show(Localize.GetString("STR_RC_PLEASE_ENTER_A_DISPLAY_NAME"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // A context name stands once in web.config's navigation panel.
            foreach (ContextMenuOption context in _contexts)
            {
                // Case is ignored, so a new name "Docs" is refused when a context "docs" exists.
                if (string.Equals(context.Option, ContextName, StringComparison.OrdinalIgnoreCase))
                {
                    MessageBox.Show(Strings.GetString("STR_RC_KEY_ALREADY_EXISTS", new object[] { ContextName }), Localize.GetString("STR_RC_DUPLICATE_KEYS"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            // Only this path sets OK; Cancel, Escape or closing the window leave the result as
            // Cancel.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
