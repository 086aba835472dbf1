/*
 * Page with no logic of its own beyond passing itself to PageSanitizer.SanitizePageTextBoxes on
 * every postback.
 */
namespace Meldanix.Web.ArchiveLink.Admin
{
	using System;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;

	public class ErrorPage : System.Web.UI.Page
	{	
		protected HtmlForm Form1;

		protected void Page_Load(object sender, System.EventArgs e)
		{
            if (Page.IsPostBack)
            {
                PageSanitizer.SanitizePageTextBoxes(this);
            }
		}

	}
}
