using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole.Identity_Provider
{
	/// <summary>
	/// Asks for one callback URL of an identity provider population; after OK, URL holds the text
	/// entered, trimmed.
	/// </summary>
	public class CallbackURLPrompt : Form
	{
		private readonly TextBox txtUrl;
		private readonly Button btnOK;
		private readonly Button btnCancel;

		public CallbackURLPrompt()
		{
			Text = "Callback URL";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new System.Drawing.Size(420, 80);

			txtUrl = new TextBox { Left = 12, Top = 12, Width = 396 };
			btnOK = new Button { Text = "OK", Left = 252, Top = 44, Width = 75, DialogResult = DialogResult.OK };
			btnCancel = new Button { Text = "Cancel", Left = 333, Top = 44, Width = 75, DialogResult = DialogResult.Cancel };

			Controls.Add(txtUrl);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		/// <summary>
		/// The URL entered, trimmed; read it after the dialog returns OK.
		/// </summary>
		public string URL
		{
			get { return txtUrl.Text.Trim(); }
		}
	}
}
