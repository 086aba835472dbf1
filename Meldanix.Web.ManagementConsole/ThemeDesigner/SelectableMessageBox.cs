/*
 * Confirmation dialog shown after a theme is saved. Its read-only text holds localized
 * instructions followed by a stylesheet link tag for the theme, and the copy button puts only that
 * tag on the clipboard.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{
	public partial class SelectableMessageBox : Form
	{
		private string link = string.Empty;

		public SelectableMessageBox(string themePath)
		{
			InitializeComponent();

			// The theme path is placed under Resources/, so "Blue.css" gives
			// href="Resources/Blue.css".
			link = string.Format( "<link rel=\"Stylesheet\" type=\"text/css\" href=\"Resources/{0}\" />", themePath );

			// Localized captions replace the texts set by InitializeComponent, so that call must
			// run first.
			Text = Localize.GetString( "STR_RC_PAV_THEMESAVEDSUCCESS" );
			btnCopy.Text = Localize.GetString( "STR_RC_COPY_LINK" );
			btnOK.Text = Localize.GetString( "STR_RC_OK" );

			StringBuilder builder = new StringBuilder();
			builder.AppendLine( Localize.GetString( "STR_RC_PAV_STYLESHEETCREATED" ) );
			builder.AppendLine();
			builder.AppendLine( Localize.GetString( "STR_RC_PAV_THEMEUSEINSTRUCTIONS" ) );
			builder.AppendLine();
			builder.Append( link );
			txtMessage.Text = builder.ToString();
		}

		#region Event Handlers
		private void btnOK_Click( object sender, EventArgs e )
		{
			this.Close();
		}

		private void btnCopy_Click( object sender, EventArgs e )
		{
			Clipboard.SetText( link );
			MessageBox.Show( Localize.GetString( "STR_RC_PAV_LINKCOPIEDTOCLIPBOARD" ) );
		}
		#endregion
	}
}
