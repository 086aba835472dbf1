/*
 * Empty page holding one form. Page_Load does nothing, so it renders only its markup.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Meldanix.Web.ArchiveLink
{
	public class blank : Page
	{
    protected HtmlForm form1;

		#region Page
		protected void Page_Load(object sender, EventArgs e)
		{
		}
		#endregion
	}
}
