/*
 * Explains why access was refused. A "hasRights" value of exactly "false", from the query string
 * or form, selects the user-rights message. Any other value, or none, selects the invalid-session
 * message. The page turns off the base session check, so it can load without a session instead of
 * redirecting to itself.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Web.ArchiveLink.Admin;

namespace Meldanix.Web.ArchiveLink
{
	public class ErrorPage : ArchiveLinkUIPage
	{
		private const string _errorCodeForInvalidUserRights = "false";
		private const string _queryString = "hasRights";
		private const string _userRightsErrorMsg = "User does not have rights to access this website.";
		private const string _invalidSessionIdMsg = "This page can't be accessed without a valid session, please login and try again.";

		protected HtmlForm form1;
		protected Label Label1;
		protected LinkButton LinkButton1;

		#region Page
		protected void Page_Load(object sender, EventArgs e)
		{
		    // String.Equals here is ordinal and case-sensitive, so "False" gets the session
		    // message.
		    if (String.Equals(MeldanixWebUtility.QueryStringOrForm(Request, _queryString), _errorCodeForInvalidUserRights))
		    {
		        Label1.Text = _userRightsErrorMsg;
		    }
		    else
		    {
		        Label1.Text = _invalidSessionIdMsg;
		    }
		}


		/// <summary>
		/// Emits script that sends the parent frame to Login.aspx.
		/// </summary>
		protected void Login_Btn_Click(object sender, EventArgs e)
		{
			Response.Write("<Script Language=JavaScript>self.parent.location.href=\"Login.aspx\";</script>");
		}

		protected override void OnInit(EventArgs e)
		{
			// Prevent the Session from being loaded for this server resource
			SessionRequired = false;
			base.OnInit(e);
		}
		#endregion
	}
}
