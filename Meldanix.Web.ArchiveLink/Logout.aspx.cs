/*
 * Ends an ArchiveLink session. Page_Load first disconnects the OnBase session through the SOA
 * accessor. When an identity provider is configured, it clears the session and redirects to the
 * provider's end-session endpoint. Otherwise it clears shared session state, removes and abandons
 * the ASP.NET session, and redirects to SessionTimeout.aspx.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI.HtmlControls;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.SOA;
using Meldanix.Public;
using Meldanix.Web.ArchiveLink.Admin;

namespace Meldanix.Web.ArchiveLink
{
    public class Logout : ArchiveLinkUIPage
    {
        protected HtmlForm form1;

        #region Page

        protected void Page_Load(object sender, EventArgs e)
        {
            DisconnectFromOnBase();
            // A missing "UnmanagedSession" entry converts to false.
            bool unmanagedSession = Convert.ToBoolean(Session["UnmanagedSession"]);
            Meldanix.Applications.Web.Login.RemoveAndClearSessionStateIfLastApplication(this.Context, Meldanix.Applications.Web.Utilities.SessionManager.ApplicationType.Default, "sessionid", unmanagedSession);
            // Removes the session entry whose key is the stored session ID value.
            Session.Remove((string)Session["sessionID"]);
            Session.Abandon();
            Response.Redirect("~/SessionTimeout.aspx");
        }

        private void DisconnectFromOnBase()
        {
            // A missing entry gives an empty string here, but the disconnect request is sent only
            // when the entry exists.
            string sessionId = Convert.ToString(Session["sessionID"]);

            if (Session["sessionID"] != null)
            {
                IRequest request = Accessor.CreateRequest(@"OnBase\Client", @"Logout\DisconnectSession", sessionId, false);
                request.AddParameter("SessionID", sessionId);
                Accessor.ExecuteRequest(request, false);
            }

            DisconnectIdP();
        }

        private void DisconnectIdP()
        {
            // No "IdPUrl" setting means no provider logout, so control returns to Page_Load's own
            // cleanup.
            string idpUrl = System.Web.Configuration.WebConfigurationManager.AppSettings["IdPUrl"];
            if (StringUtils.IsNullOrEmpty(idpUrl))
            {
                return;
            }

            string dmsVirtualRoot = System.Web.Configuration.WebConfigurationManager.AppSettings["dmsVirtualRoot"];
            object idToken = Context.Session["id_token"];

            // Only the first of several ';'-separated URLs is used, e.g. "A;B" becomes "A/" after
            // the slash check.
            string url = idpUrl.Split(';')[0];
            if (!url.EndsWith("/"))
            {
                url += "/";
            }

            if (!dmsVirtualRoot.EndsWith("/"))
            {
                dmsVirtualRoot += "/";
            }

            dmsVirtualRoot += "Login.aspx";
            // Encoded so the return address travels as a single query value, e.g.
            // "/dms/Login.aspx" becomes "%2fdms%2fLogin.aspx".
            dmsVirtualRoot = HttpUtility.UrlEncode(dmsVirtualRoot);

            // Builds e.g.
            // "A/connect/endsession?id_token_hint=T&post_logout_redirect_uri=%2fdms%2fLogin.aspx".
            // A missing token formats as an empty hint.
            url += string.Format("connect/endsession?id_token_hint={0}&post_logout_redirect_uri={1}", idToken, dmsVirtualRoot);

            //Ignore unsaved form entry progress and clear session
            Context.ApplicationInstance.CompleteRequest();
            Context.ApplicationInstance.Context.Session.Clear();

            // Response.Redirect ends the response, so the remaining steps in Page_Load are not
            // reached on this path.
            Response.Redirect(url);
        }

        #endregion
    }
}
