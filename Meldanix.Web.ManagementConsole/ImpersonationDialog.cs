/*
 * Shows a fixed-size modal form that collects a domain, a user name and a password typed twice,
 * and exposes them through read-only properties. The constructor lays out four labelled text boxes
 * and the OK and Cancel buttons. OK and Enter run the click handler, which sets DialogResult.OK
 * only when its checks pass. Cancel and Esc close the form through the Cancel button's
 * DialogResult.
 */
using System;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Asks for the domain account the web application impersonates: domain, user name and
    /// password (entered twice). OK closes only with a user name and matching passwords.
    /// </summary>
    public class ImpersonationDialog : Form
    {
        private readonly TextBox txtDomain = new TextBox();
        private readonly TextBox txtUserName = new TextBox();
        private readonly TextBox txtPassword = new TextBox();
        private readonly TextBox txtConfirmPassword = new TextBox();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();

        public ImpersonationDialog()
        {
            Text = Localize.GetString("STR_RC_IMPERSONATION");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 170);

            // The domain box starts with the current user's domain, and the user can overwrite it.
            txtDomain.Text = Environment.UserDomainName;
            txtPassword.UseSystemPasswordChar = true;
            txtConfirmPassword.UseSystemPasswordChar = true;
            // The rows sit 30 pixels apart, at tops 12, 42, 72 and 102, and the buttons at 136 sit
            // below the last row.
            DialogLayout.AddRow(this, Localize.GetString("STR_RC_DOMAIN"), txtDomain, 12);
            DialogLayout.AddRow(this, Localize.GetString("STR_RC_USER_NAME"), txtUserName, 42);
            DialogLayout.AddRow(this, Localize.GetString("STR_RC_PASSWORD"), txtPassword, 72);
            DialogLayout.AddRow(this, Localize.GetString("STR_RC_CONFIRM_PASSWORD"), txtConfirmPassword, 102);

            btnOK.Text = Localize.GetString("STR_RC_OK");
            btnOK.SetBounds(192, 136, 75, 23);
            btnOK.Click += btnOK_Click;
            btnCancel.Text = Localize.GetString("STR_RC_CANCEL");
            btnCancel.SetBounds(273, 136, 75, 23);
            // OK has no DialogResult of its own, so a click or Enter stays in the form until
            // btnOK_Click accepts the input.
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public string Domain { get { return txtDomain.Text.Trim(); } }

        public string UserName { get { return txtUserName.Text.Trim(); } }

        /// <summary>
        /// The password is returned as typed, with no trimming, so leading or trailing spaces stay
        /// part of it.
        /// </summary>
        public string Password { get { return txtPassword.Text; } }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // UserName is trimmed, so a name of only spaces counts as empty here.
            if (UserName.Length == 0)
            {
                MessageBox.Show(Localize.GetString("STR_RC_MISSING_REQUIRED_VALUE"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The ordinal comparison needs an exact match, case included. Two empty boxes also
            // match.
            if (!string.Equals(txtPassword.Text, txtConfirmPassword.Text, StringComparison.Ordinal))
            {
                MessageBox.Show(Localize.GetString("STR_RC_PASSWORDS_DO_NOT_MATCH"), Localize.GetString("STR_RC_MISSING_VALUE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
