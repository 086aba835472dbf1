using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Shows the console's product name, version and copyright, as its assembly states them.
    /// </summary>
    public class AboutDialog : Form
    {
        public AboutDialog()
        {
            Assembly assembly = typeof(AboutDialog).Assembly;
            // Location is empty for an assembly with no file on disk, so the version resource is
            // read only when there is a path; otherwise fileVersion stays null and each label
            // below uses its fallback.
            FileVersionInfo fileVersion = string.IsNullOrEmpty(assembly.Location) ? null : FileVersionInfo.GetVersionInfo(assembly.Location);

            Text = Localize.GetString("STR_RC_ABOUT");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 130);

            var lblProduct = new Label { Text = fileVersion?.ProductName ?? assembly.GetName().Name, AutoSize = false };
            lblProduct.SetBounds(12, 12, 336, 20);
            var lblVersion = new Label { Text = Localize.GetString("STR_RC_VERSION") + " " + (fileVersion?.FileVersion ?? assembly.GetName().Version.ToString()), AutoSize = false };
            lblVersion.SetBounds(12, 38, 336, 20);
            var lblCopyright = new Label { Text = fileVersion?.LegalCopyright ?? string.Empty, AutoSize = false };
            lblCopyright.SetBounds(12, 64, 336, 20);

            var btnOK = new Button { Text = Localize.GetString("STR_RC_OK"), DialogResult = DialogResult.OK };
            btnOK.SetBounds(273, 96, 75, 23);

            Controls.Add(lblProduct);
            Controls.Add(lblVersion);
            Controls.Add(lblCopyright);
            Controls.Add(btnOK);
            // With btnOK as both AcceptButton and CancelButton, the dialog result is OK however
            // the keyboard closes it.
            AcceptButton = btnOK;
            CancelButton = btnOK;
        }
    }
}
