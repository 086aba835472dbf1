/*
 * Shows the session-expired login screen. Page_Load gives the embedded login control an HTML
 * message whose link calls the client function Login(). It also registers the loginUrl and
 * pleaseWaitText script variables. OnInit sets SessionRequired to false before the base
 * initialization.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Meldanix.Applications.Web;

namespace Meldanix.Web.ArchiveLink
{
    public class SessionTimeout : WebClientBase
    {
        private const string _invalidSessionIdMsg = "Your session has expired. You are required to log in again.";
        private const string _loginMessage = "Please click here to log in.";
        private const string _pleaseWait = "Please Wait...";
        private const string _loginEndpoint = "login.aspx";

        protected HtmlForm form1;
        protected Login.LoginCtrlArchiveLink LoginCtrl1;

        #region Page

        protected void Page_Load(object sender, EventArgs e)
        {
            // Produces the expiry text, a line break, and a clickable "Please click here to log
            // in." span with ID "LinkButton1".
            string message = string.Format("{0}<br/><span id=\"LinkButton1\" class=\"login\" onclick=\"Login();\">{1}</span>", _invalidSessionIdMsg, _loginMessage);
            // Cleared so the control runs in its session-timeout mode configured below.
            LoginCtrl1.LoginPageName = string.Empty;
            LoginCtrl1.SessionTimeoutLoginScreen = true;
            LoginCtrl1.SessionTimeoutMessage = message;
            // A "dmsVirtualRoot" of "/dms" gives "/dms/login.aspx", escaped for use inside the
            // double-quoted script literal.
            var loginUrl = HttpUtility.JavaScriptStringEncode(string.Format("{0}/{1}", ConfigurationManager.AppSettings["dmsVirtualRoot"], _loginEndpoint));
            // "..." is appended to the constant, so the script sees "Please Wait......".
            ClientScript.RegisterClientScriptBlock(typeof(SessionTimeout), "sessionTimeout", "var loginUrl=\"" + loginUrl + "\"; var pleaseWaitText=\"" + _pleaseWait + "...\"", true);
        }


        protected void Login_Btn_Click(object sender, EventArgs e)
        {
            // Emits script that sends the parent frame to Login.aspx.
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
