/*
 * Shows the ArchiveLink admin landing page and turns away users without configuration rights. On
 * every load it first checks rights, but only when the session holds a sessionID. On failure it
 * logs the OnBase session out, clears the application's session state, abandons the ASP.NET
 * session and redirects to the error page with hasRights=false. Otherwise it fills the label with
 * the session's username.
 */
using System;
using Meldanix.Applications.Web;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Public;
using Meldanix.Services;
using Meldanix.ServiceHandler.ArchiveLink;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.Applications.Web.Utilities;
using MeldanixConvert = Meldanix.Common.Utility.Convert;
using SOA = Meldanix.Applications.Web.SOA;
namespace Meldanix.Web.ArchiveLink.Admin
{
    public class Main : ArchiveLinkUIPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Label userName;
        protected System.Web.UI.WebControls.Button Logout_Btn;
        protected System.Web.UI.WebControls.TreeView ALinkConfigTreeView;
        
        protected void Page_Load(object sender, System.EventArgs e)
        {
			this.checkConfigRights();
			// Runs after the rights check because Response.Redirect with one argument ends the
			// response, so a rejected user never reaches this call.
			this.getUserNameFromSession();
		}
        private void getUserNameFromSession(){
            // With no username stored, the null-conditional yields null and string.Format renders
            // it as empty text, giving "Logged in as: " instead of an exception.
            this.userName.Text = string.Format("Logged in as: {0}", Session["username"]?.ToString());
        }

        private void checkConfigRights(){
            // require the user have the Archivelink config api right
			if(Session["sessionID"] != null && !hasConfigRights())
			{
				// send the user back to login page.
				this.DisconnectFromOnBase();
				// Read before Session.Abandon because the flag lives in session state;
				// Convert.ToBoolean turns a missing (null) entry into false.
				bool sessionIsUnmanaged = System.Convert.ToBoolean(Session["UnmanagedSession"]);
				// Must run before Abandon so it can still reach the current session's state.
				Meldanix.Applications.Web.Login.RemoveAndClearSessionStateIfLastApplication(Context, SessionManager.ApplicationType.NotSet, "sessionid", sessionIsUnmanaged);
				Session.Abandon();
				string url = "~/ErrorPage.aspx?hasRights=false";
				Response.Redirect(url);
			}
        }

        private bool hasConfigRights()
        {
            // Asks the ARCHIVELINK service handler's hasConfigRights call, using the session-bound
            // Soa accessor.
            IRequest request = Soa.CreateRequest("ARCHIVELINK", "hasConfigRights");
            IResponse response = Soa.ExecuteRequest(request);
            // The response is validated before its hasRights value is read, so a failed call is
            // not mistaken for a plain answer.
            response.Validate();
            // hasRights arrives as a string, read with an as-cast, and is parsed with invariant
            // culture, so "true" yields true.
            return MeldanixConvert.ConvertToBooleanInvariantCulture(response.Parameters.Values["hasRights"] as string);
        }
        protected override void OnInit(System.EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        
        private void InitializeComponent()
        {
        }

        private void DisconnectFromOnBase()
		{
            string sessionID = System.Convert.ToString(Session["sessionID"]);
            if(sessionID != null)
			{
				// The session ID goes both into the request itself and, below, into its SessionID
				// parameter.
				IRequest disconnectRequest = SOA.Accessor.CreateRequest("OnBase\\Client", "Logout\\DisconnectSession", sessionID, false);
				disconnectRequest.AddParameter("SessionID", sessionID);
				SOA.Accessor.ExecuteRequest(disconnectRequest, false);
			}
		}
	}
}
