/*
 * Shows the given applications as rows of name, display type and local path, with each row's Tag
 * holding its ApplicationConfiguration. The OK button, the Enter key and a double-click all run
 * btnOK_Click. It accepts only a selected row whose configuration is valid, stores it in
 * SelectedConfiguration and closes with DialogResult.OK. Cancel and Escape close without setting
 * SelectedConfiguration.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Lets the user pick the web application to configure from the ones found in IIS. OK closes
    /// only with a valid application chosen; the caller reads it from SelectedConfiguration.
    /// </summary>
    public class ConfigFileBrowser : Form
    {
        private readonly ListView lstApplications = new ListView();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();

        public ConfigFileBrowser(List<ApplicationConfiguration> directories)
        {
            Text = Localize.GetString("STR_RC_SELECT_APPLICATION");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(560, 300);

            lstApplications.View = View.Details;
            lstApplications.FullRowSelect = true;
            lstApplications.MultiSelect = false;
            // Keeps the chosen row highlighted while focus is on the buttons, so the user can see
            // what OK will take.
            lstApplications.HideSelection = false;
            lstApplications.Columns.Add(Localize.GetString("STR_RC_NAME"), 140);
            lstApplications.Columns.Add(Localize.GetString("STR_RC_TYPE"), 150);
            lstApplications.Columns.Add(Localize.GetString("STR_RC_PATH"), 246);
            lstApplications.SetBounds(12, 12, 536, 244);
            // Double-clicking a row goes through the same checks as pressing OK.
            lstApplications.DoubleClick += btnOK_Click;

            // A null list leaves the view empty, and OK then reports a missing value.
            if (directories != null)
            {
                foreach (ApplicationConfiguration configuration in directories)
                {
                    var item = new ListViewItem(new[] { configuration.Name, configuration.DisplayConfigType, configuration.LocalPath });
                    // btnOK_Click reads the configuration back from the Tag; a row whose Tag is
                    // not an ApplicationConfiguration counts as no selection.
                    item.Tag = configuration;
                    lstApplications.Items.Add(item);
                }
            }

            btnOK.Text = Localize.GetString("STR_RC_OK");
            btnOK.SetBounds(392, 266, 75, 23);
            btnOK.Click += btnOK_Click;
            btnCancel.Text = Localize.GetString("STR_RC_CANCEL");
            btnCancel.SetBounds(473, 266, 75, 23);
            // Cancel needs no handler: on a modal dialog, setting DialogResult closes it, and
            // SelectedConfiguration stays null.
            btnCancel.DialogResult = DialogResult.Cancel;

            Controls.Add(lstApplications);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// The chosen application; null until OK closes the dialog.
        /// </summary>
        public ApplicationConfiguration SelectedConfiguration { get; private set; }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so the count is 0 or 1; with nothing selected the configuration
            // is null.
            ApplicationConfiguration configuration = lstApplications.SelectedItems.Count == 1
                ? lstApplications.SelectedItems[0].Tag as ApplicationConfiguration
                : null;
            if (configuration == null)
            {
                MessageBox.Show(Localize.GetString("STR_RC_MISSING_REQUIRED_VALUE"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // An application whose web.config or schema could not be read cannot be configured.
            if (!configuration.IsValid)
            {
                MessageBox.Show(Localize.GetString("STR_RC_WEB_APPLICATION_LOAD_ERROR"), Localize.GetString("STR_RC_LOADING_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            SelectedConfiguration = configuration;
            // btnOK has no DialogResult of its own, so only this line makes ShowDialog return OK.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
