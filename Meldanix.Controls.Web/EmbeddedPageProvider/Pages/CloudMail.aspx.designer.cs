namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
	public partial class CloudMail
	{
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMessage;

		protected global::System.Web.UI.WebControls.Label lblMessage;
	}
}
