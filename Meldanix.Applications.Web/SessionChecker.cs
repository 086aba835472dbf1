/*
 * Builds the HTML script block that gives a page its session-expiry settings and loads the session
 * scripts. Configuration flags are read from appSettings at construction, and the
 * unmanaged-session flag from the current session. For that reason, an instance must be created
 * inside a request that has session state. Emit writes an inline settings object, followed by
 * three script references.
 */
using System;
using System.Web;
using System.Configuration;
using System.Text;
using System.Web.UI;

namespace Meldanix.Applications.Web
{
    public class SessionChecker
    {
        private bool _isModalWindow;
        private string _logoutPage = "logout.aspx";
        /// <summary>
        /// Convert.ToBoolean of a missing setting (null) gives false, so an absent key turns the
        /// option off.
        /// </summary>
        private bool _enableSessionExpiration = System.Convert.ToBoolean(ConfigurationManager.AppSettings["EnableSessionExpiration"]);
        private bool _promptOnSessionExpire = System.Convert.ToBoolean(ConfigurationManager.AppSettings["PromptOnSessionExpire"]);
        private bool _logoutClose = System.Convert.ToBoolean(ConfigurationManager.AppSettings["LogoutClose"]);
        /// <summary>
        /// Read when the checker is created, so later session changes are not seen by Emit.
        /// </summary>
        private bool _unmanagedSession = HttpContext.Current.Session["unmanagedSession"] != null?System.Convert.ToBoolean(HttpContext.Current.Session["unmanagedSession"]):false;

        public SessionChecker() { }

        public SessionChecker(string logoutPage)
        {
            this._logoutPage = logoutPage;
        }

        public bool ModalWindow
        {
            get { return _isModalWindow; }
            set { _isModalWindow = value; }
        }

        public string Emit()
        {
            StringBuilder sb = new StringBuilder(3500);
            string modalId = string.Empty;

            // A fresh GUID with underscores in place of dashes gives each modal instance a
            // distinct identifier; otherwise modalId stays empty.
            if (ModalWindow)
                modalId = System.Guid.NewGuid().ToString().Replace('-', '_');


            sb.Append(@"<script type=""text/javascript"">");
            // Booleans are lower-cased so they become JavaScript literals; the doubled braces are
            // escaped braces of the object literal within the format string.
            sb.AppendFormat(@"var __sessionCheckerVars = {{ strings: DataAccess.Strings.Get(['STR_RC_SESSIONEXPIREDREQUIRELOGIN', 'STR_RC_LOGOUT', 'STR_RC_RETURN_TO_CLIENT','STR_RC_LOG_OUT']),
				timeOut: {0}, unmanagedSession: {1}, enableSessionExpiration: {2}, promptOnSessionExpire: {3}, logoutClose: {4}, 
				virtualRoot: $OB.clientConfig.virtualRoot, modalId: ""{5}"", logoutPage: ""{6}"", idToken: ""{7}"", idpUrl: ""{8}"",
                preserveIdPSession: ""{9}""}};</script>",
                HttpContext.Current.Session.Timeout,
                this._unmanagedSession.ToString().ToLowerInvariant(),
                this._enableSessionExpiration.ToString().ToLowerInvariant(),
                this._promptOnSessionExpire.ToString().ToLowerInvariant(),
                this._logoutClose.ToString().ToLowerInvariant(),
                HttpUtility.JavaScriptStringEncode(modalId),
                HttpUtility.JavaScriptStringEncode(this._logoutPage),
                HttpContext.Current.Session["id_token"],
                HttpContext.Current.Session["idp_url"],
                HttpContext.Current.Session["preserve_idp_session"] ?? "false"
                );

            sb.AppendFormat(@"<script type=""text/javascript"" src=""{0}""></script>", WebPath.GetScript("/Scripts/ServerSideAccess.js"));
            sb.AppendFormat(@"<script type=""text/javascript"" src=""{0}""></script>", WebPath.GetScript("/Scripts/SessionManager.js"));

            // A throwaway Page supplies the ClientScript manager needed to resolve the URL of the
            // embedded SessionChecker.js resource.
            using (Page p = new Page())
            {
                string url = p.ClientScript.GetWebResourceUrl(typeof(SessionChecker), "Meldanix.Applications.Web.Resources.SessionChecker.js");
                sb.AppendFormat(@"<script type=""text/javascript"" src=""{0}""></script>", HttpUtility.HtmlAttributeEncode(url));

                return sb.ToString();
            }
        }

        /// <summary>
        /// Chooses https when the application's useSSL flag is true or the request scheme is
        /// anything but http. An application at "/" adds no path, so the result is protocol plus
        /// authority with no trailing slash.
        /// </summary>
        private string getVirtualRoot()
        {
            string virtualRoot;
            string protocol;

            if (HttpContext.Current.Application["useSSL"] != null &&
                System.Convert.ToBoolean(HttpContext.Current.Application["useSSL"]))
            {
                protocol = "https://";
            }
            else if (HttpContext.Current.Request.Url.Scheme.ToLower() != "http")
            {
                protocol = "https://";
            }
            else
            {
                protocol = "http://";
            }
            
            if (HttpContext.Current.Request.ApplicationPath == "/")
            {
                virtualRoot = string.Format("{0}{1}",
                    protocol,
                    HttpContext.Current.Request.Url.Authority);
            }
            else
            {
                virtualRoot = string.Format("{0}{1}{2}",
                    protocol,
                    HttpContext.Current.Request.Url.Authority,
                    HttpContext.Current.Request.ApplicationPath);
            }

            return virtualRoot;
        }
    }
}
