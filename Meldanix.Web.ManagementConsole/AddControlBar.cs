/*
 * Builds the form in code. It fills a drop-down list with the contexts that can hold control bars,
 * then places the labelled inputs with an AddRow helper that takes a width, leaving room for a
 * Browse button beside the path. The Browse button limits the chosen file to the directory given
 * at construction and stores its path relative to that directory. btnSave_Click checks the
 * context, the name, the display name and the path, then the control bar name against every
 * context's bars. It stops at the first failure with a message box, and sets OK only when all
 * checks pass.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Meldanix.Applications.Web.UI.Menu;
using Meldanix.Localization;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Asks for a new control bar of a navigation panel context: the context it goes in, its name,
    /// display name, the path of its control (within the web root) and whether it is enabled. Save
    /// closes with OK only when the values are valid and no control bar has the name yet; the
    /// caller then reads the properties and writes web.config.
    /// </summary>
    public class AddControlBar : Form
    {
        private readonly List<ContextMenuOption> _contexts;
        private readonly string _pathDir;
        private readonly ComboBox cbContext = new ComboBox();
        private readonly TextBox txtName = new TextBox();
        private readonly TextBox txtDisplayName = new TextBox();
        private readonly TextBox txtPath = new TextBox();
        private readonly Button btnBrowse = new Button();
        private readonly CheckBox chkEnabled = new CheckBox();
        private readonly Button btnSave = new Button();
        private readonly Button btnCancel = new Button();

        /// <summary>
        /// The contexts offered are those that are not the help context, by display name.
        /// </summary>
        public AddControlBar(List<ContextMenuOption> contexts, string pathDir)
        {
            // A null list leaves the drop-down empty, so ParentContextMenu is empty and Save
            // refuses to close.
            _contexts = contexts ?? new List<ContextMenuOption>();
            // _pathDir is both the browse dialog's starting folder and the prefix stripped from
            // the chosen file.
            _pathDir = pathDir;

            Text = Localize.GetString("STR_RC_ADD_CONTROL_BAR");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(440, 200);

            // DropDownList allows only listed contexts. Items are pairs whose Key, the display
            // name, is shown, and whose Value, the option name, is what ParentContextMenu returns.
            cbContext.DropDownStyle = ComboBoxStyle.DropDownList;
            cbContext.DisplayMember = "Key";
            cbContext.ValueMember = "Value";
            foreach (ContextMenuOption context in _contexts)
            {
                if (!context.IsHelpContext)
                {
                    cbContext.Items.Add(new KeyValuePair<string, string>(context.DisplayName, context.Option));
                }
            }
            // Setting SelectedIndex to 0 on an empty list would throw, so the first context is
            // selected only when one exists.
            if (cbContext.Items.Count > 0)
            {
                cbContext.SelectedIndex = 0;
            }
            AddRow(Localize.GetString("STR_RC_CHOOSE_CONTEXT"), cbContext, 12, 308);
            AddRow(Localize.GetString("STR_RC_NAME"), txtName, 42, 308);
            AddRow(Localize.GetString("STR_RC_DISPLAY_NAME"), txtDisplayName, 72, 308);
            // The path box is narrower, ending at x 347, so the Browse button fits at x 353 on the
            // same row.
            AddRow(Localize.GetString("STR_RC_PATH"), txtPath, 102, 227);
            btnBrowse.Text = Localize.GetString("STR_RC_BROWSE");
            btnBrowse.SetBounds(353, 101, 75, 23);
            btnBrowse.Click += btnPathBrowse_Click;
            Controls.Add(btnBrowse);
            chkEnabled.Text = Localize.GetString("STR_RC_ENABLED");
            chkEnabled.Checked = true;
            chkEnabled.SetBounds(120, 132, 308, 20);
            Controls.Add(chkEnabled);

            btnSave.Text = Localize.GetString("STR_RC_SAVE");
            btnSave.SetBounds(272, 166, 75, 23);
            btnSave.Click += btnSave_Click;
            btnCancel.Text = Localize.GetString("STR_RC_CANCEL");
            btnCancel.SetBounds(353, 166, 75, 23);
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(btnSave);
            Controls.Add(btnCancel);
            AcceptButton = btnSave;
            CancelButton = btnCancel;
        }

        /// <summary>The name of the context the control bar goes in.</summary>
        public string ParentContextMenu
        {
            // SelectedItem holds a boxed pair; when nothing is selected the pattern fails and the
            // result is empty rather than null.
            get { return cbContext.SelectedItem is KeyValuePair<string, string> item ? item.Value : string.Empty; }
        }

        public string CBarName { get { return txtName.Text.Trim(); } }

        public new string DisplayName { get { return txtDisplayName.Text.Trim(); } }

        public string Path { get { return txtPath.Text.Trim(); } }

        public bool CBEnabled { get { return chkEnabled.Checked; } }

        private void AddRow(string label, Control control, int top, int width)
        {
            var lbl = new Label { Text = label, AutoSize = false };
            lbl.SetBounds(12, top + 3, 104, 20);
            control.SetBounds(120, top, width, 20);
            Controls.Add(lbl);
            Controls.Add(control);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // This is empty only when no non-help context was offered, since the first one is
            // preselected.
            if (string.IsNullOrEmpty(ParentContextMenu))
            {
                MessageBox.Show(Localize.GetString("STR_RC_CHOOSE_CONTEXT"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (!Validation.IsValidName(CBarName))
            {
                MessageBox.Show(Localize.GetString("STR_RC_PLEASE_ENTER_A_NAME"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (!Validation.IsValidDisplayName(DisplayName))
            {
                MessageBox.Show(Localize.GetString("STR_RC_PLEASE_ENTER_A_DISPLAY_NAME"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (!Validation.IsValidFilePath(Path))
            {
                MessageBox.Show(Localize.GetString("STR_RC_PLEASE_ENTER_A_PATH"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // A control bar name stands once in web.config's navigation panel, whatever its context.
            foreach (ContextMenuOption context in _contexts)
            {
                // A context with a null ControlBars list is treated as having none.
                foreach (ControlBar controlBar in context.ControlBars ?? new List<ControlBar>())
                {
                    // The search covers every context, including the help context left out of the
                    // drop-down. Case is ignored, so "Nav" clashes with an existing "nav" in any
                    // context.
                    if (string.Equals(controlBar.Option, CBarName, StringComparison.OrdinalIgnoreCase))
                    {
                        MessageBox.Show(Strings.GetString("STR_RC_KEY_ALREADY_EXISTS", new object[] { CBarName }), Localize.GetString("STR_RC_DUPLICATE_KEYS"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }
            }
            // Only this path sets OK; Cancel, Escape or closing the window return Cancel.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Takes a file within the web root and shows its path relative to it, as the edit dialog does.
        /// </summary>
        private void btnPathBrowse_Click(object sender, EventArgs e)
        {
            // The using block disposes the file dialog after each use, whether or not a file was
            // chosen.
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Multiselect = false;
                dialog.CheckFileExists = true;
                dialog.InitialDirectory = _pathDir;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    string filePath = dialog.FileName;
                    // The prefix match is case-sensitive, so a file whose path differs from
                    // _pathDir only in letter case counts as outside it.
                    if (filePath.StartsWith(_pathDir, StringComparison.CurrentCulture))
                    {
                        // The prefix and one more character, the separator, are removed. For
                        // example, with _pathDir "C:\root" and file "C:\root\bars\nav.ascx", the
                        // box shows "bars\nav.ascx".
                        txtPath.Text = filePath.Remove(0, _pathDir.Length + 1);
                    }
                    else
                    {
                        // A file outside the directory leaves the path box unchanged.
                        MessageBox.Show(Localize.GetString("STR_RC_PATH_MUST_BE_WITHIN", _pathDir), Localize.GetString("STR_RC_INVALIDFILEPATH"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }
    }
}
