using System;
using System.DirectoryServices;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Asks for the names of a copy of the current IIS application and of its application pool
    /// (and, for a web server, the application server URL it should use). SetDefaultNames finds
    /// the application's and pool's metabase entries, which the caller's background work copies.
    /// </summary>
    public class CopyAppDialog : Form
    {
        private readonly ConfigurationType _configType;
        private readonly TextBox txtApplicationName = new TextBox();
        private readonly TextBox txtAppPoolName = new TextBox();
        private readonly TextBox txtAppServerURL = new TextBox();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();

        /// <summary>
        /// The suffix the offered names add to the copied application's and pool's names.
        /// </summary>
        private const string CopySuffix = "_Copy";

        public CopyAppDialog(ConfigurationType configType, string appServerURL)
        {
            _configType = configType;

            Text = Localize.GetString("STR_RC_COPY_APPLICATION");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(400, 140);

            DialogLayout.AddRow(this, Localize.GetString("STR_RC_APPLICATION_NAME"), txtApplicationName, 12);
            DialogLayout.AddRow(this, Localize.GetString("STR_RC_APP_POOL_NAME"), txtAppPoolName, 42);
            txtAppServerURL.Text = appServerURL;
            DialogLayout.AddRow(this, Localize.GetString("STR_RC_APP_SERVER_URL"), txtAppServerURL, 72);
            // Only a web server's configuration names an application server.
            if (_configType != ConfigurationType.WebServer)
            {
                txtAppServerURL.Enabled = false;
            }

            btnOK.Text = Localize.GetString("STR_RC_OK");
            btnOK.SetBounds(232, 106, 75, 23);
            btnOK.Click += btnOK_Click;
            btnCancel.Text = Localize.GetString("STR_RC_CANCEL");
            btnCancel.SetBounds(313, 106, 75, 23);
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// The pool the copied application runs in.
        /// </summary>
        public string oldAppPoolName { get; private set; }

        /// <summary>
        /// The copied application's metabase entry.
        /// </summary>
        public DirectoryEntry entryToCopy { get; private set; }

        /// <summary>
        /// The metabase entry of the copied application's pool.
        /// </summary>
        public DirectoryEntry appPoolToCopy { get; private set; }

        public string ApplicationName { get { return txtApplicationName.Text.Trim(); } }

        public string AppPoolName { get { return txtAppPoolName.Text.Trim(); } }

        public string AppServerURL { get { return txtAppServerURL.Text.Trim(); } }

        /// <summary>
        /// Finds the application and its pool in the metabase and offers free names for the copy.
        /// False, after telling the user, when either cannot be found.
        /// </summary>
        public bool SetDefaultNames(string oldVirtualDir)
        {
            entryToCopy = IISUtilities.GetDirectoryEntry(oldVirtualDir);
            if (entryToCopy != null)
            {
                oldAppPoolName = Convert.ToString(entryToCopy.Properties["AppPoolId"].Value);
                appPoolToCopy = string.IsNullOrEmpty(oldAppPoolName) ? null : IISUtilities.GetApplicationPool(oldAppPoolName);
            }
            if (entryToCopy == null || appPoolToCopy == null)
            {
                MessageBox.Show(Localize.GetString("STR_RC_ERRORDUPLICATINGAPP"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            txtApplicationName.Text = FreeName(oldVirtualDir + CopySuffix, IISUtilities.DoesVirtualDirectoryExist);
            txtAppPoolName.Text = FreeName(oldAppPoolName + CopySuffix, IISUtilities.DoesApplicationPoolExist);
            return true;
        }

        /// <summary>
        /// The name itself when free, else the name followed by 2, 3, ...
        /// </summary>
        private static string FreeName(string name, Func<string, bool> exists)
        {
            string candidate = name;
            for (int i = 2; exists(candidate); i++)
            {
                candidate = name + i;
            }
            return candidate;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!Validation.IsValidName(ApplicationName) || !Validation.IsValidName(AppPoolName))
            {
                MessageBox.Show(Localize.GetString("STR_RC_PLEASE_ENTER_A_NAME"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (IISUtilities.DoesVirtualDirectoryExist(ApplicationName) || IISUtilities.DoesApplicationPoolExist(AppPoolName))
            {
                MessageBox.Show(Localize.GetString("STR_RC_NAME_ALREADY_EXISTS", ApplicationName), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
