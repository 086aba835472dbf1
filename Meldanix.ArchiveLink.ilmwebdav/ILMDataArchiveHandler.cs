/*
 * Serves each WebDAV HTTP request through a fixed sequence. It first checks the license flag. It
 * then picks Basic or no authentication from the SAPDESTAUTHTYPE app setting. Next it builds a
 * WebDAVArchiveLinkProcessor, whose constructor does the authentication. Finally it either answers
 * with a 401 challenge or passes the request to WebDAVReqResWorker. Any exception in this sequence
 * is logged and rethrown as WebDavInternalServerException with the original as its inner
 * exception.
 */
using System;
using System.Configuration;
using System.Security;
using System.Web;
using Meldanix.ArchiveLink.ilmwebdav.Security;
using Meldanix.ArchiveLink.ilmwebdav.Exceptions;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using Meldanix.SAPIntegration.Common.Data.ILM;

namespace Meldanix.ArchiveLink.ilmwebdav
{
    public class ILMDataArchiveHandler : IHttpHandler
    {
        #region IHttpHandler Members


        public void ProcessRequest(HttpContext context)
        {
            try
            {
                // The throw sits inside the try, so the catch below logs this license failure a
                // second time and rethrows it wrapped as an internal server exception.
                if (!ArchiveLinkILMService.AcquireILMLicense)
                {
                    Logger.ILogger.LogErrorProfile(LogLevel.Error, "OnBase License Error for SAP ArchiveLink With Information LifeCycle Management");
                    throw new WebDavUnauthorizedException("License Error for SAP ArchiveLink With Information LifeCycle Management");
                }

                WebDAVAuthentication webDAVAuth;
                // Only the exact, case-sensitive value "Basic" turns authentication on. A missing
                // setting (null) or "basic" selects None, and then every request counts as
                // authorized.
                if (ConfigurationManager.AppSettings["SAPDESTAUTHTYPE"] == "Basic")
                {
                    webDAVAuth = WebDAVAuthentication.Basic;
                }
                else
                {
                    webDAVAuth = WebDAVAuthentication.None;
                }

                // Authentication happens in the constructor, so RequestAuthorized is already final
                // when it is read on the next line.
                var proc = new WebDAVArchiveLinkProcessor(context, webDAVAuth);
                if (!proc.RequestAuthorized)
                {
                    // DenyAccess writes the 401 and completes the request. The return keeps the
                    // worker from also writing a response.
                    proc.DenyAccess();
                    return;
                }

                proc.ProcessRequest();
            }
            catch (Exception ex)
            {
                Logger.ILogger.LogErrorProfile(LogLevel.Error, ex, "OnBase ILMHandler Exception during processing of WebDAV Http Request");
                throw new WebDavInternalServerException("OnBase ILMHandler Exception during processing of WebDAV Http Request ", ex);
            }
        }

        /// <summary>
        /// Returning false tells ASP.NET not to pool this handler, so each request gets a fresh
        /// instance.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        #endregion
    }

    /// <summary>
    /// Holds one request's context and authentication mode. The credential check runs once, in the
    /// constructor. RequestAuthorized starts true and becomes false only in the Basic branch,
    /// unless a caller uses the public setter.
    /// </summary>
    public class WebDAVArchiveLinkProcessor
    {
        readonly WebDAVAuthentication _moduleAuthentication;
        private bool _requestAuthorized;
        private HttpContext            _httpContext;

        /// <summary>
        /// Initialize a new instance of the WebDAV processor
        /// </summary>
        /// <param name="httpContext"></param>
        /// <param name="moduleAuthentication"></param>
        public WebDAVArchiveLinkProcessor(HttpContext httpContext, WebDAVAuthentication moduleAuthentication)
        {
            _httpContext       = httpContext;
            // The default of true is what lets requests through when the mode is None.
            _requestAuthorized = true;
            _moduleAuthentication = moduleAuthentication;
            // Authenticate the request if needed
            if (ModuleAuthentication != WebDAVAuthentication.None)
            {
                // The realm is empty here. The AuthenticationArgs constructor sets
                // ProcessAuthorization to true, so the check on the next line always passes as the
                // code stands.
                var authArgs = new AuthenticationArgs(Context.Request.Url, "", ModuleAuthentication);
                var authorizationArgs = new AuthorizationArgs(authArgs);
                if (authArgs.ProcessAuthorization)
                {
                    var authInfo = Context.Request.Headers["Authorization"];
                    switch (ModuleAuthentication)
                    {
                        case WebDAVAuthentication.Basic:
                            // Basic mode starts out denied and becomes authorized only after the
                            // service accepts the credentials.
                            _requestAuthorized = false;
                            // The prefix is compared with the enum name "Basic", case-sensitively,
                            // so a header starting "basic" is denied.
                            if (string.IsNullOrEmpty(authInfo) || !authInfo.StartsWith(WebDAVAuthentication.Basic.ToString())) break;
                            // Substring(6) skips the five letters of "Basic" plus the following
                            // space, leaving only the Base64 part.
                            byte[] cred = Convert.FromBase64String(authInfo.Substring(6));
                            // Splitting with a count of 2 keeps any further colons in the
                            // password, so "user:pa:ss" gives "user" and "pa:ss".
                            string[] up = System.Text.Encoding.ASCII.GetString(cred).Split(new[] { ':' }, 2);

                            var authenticationArgs = new BasicAuthorizationArgs
                            {
                                UserName = GetSecureString(up[0]),
                                Password = GetSecureString(up[1])
                            };
                            // This sets Authorized from the service. If the service call fails, a
                            // WebDavUnauthorizedException leaves the constructor and is rewrapped
                            // by the handler's catch.
                            authenticationArgs.CheckArchiveLinkAuthorization();
                            authorizationArgs.UserName = up[0];
                            if (authenticationArgs.Authorized)
                            {
                                _requestAuthorized = true;
                                // The principal has no roles and carries authentication type
                                // "Basic".
                                Context.User = new System.Security.Principal.GenericPrincipal(new System.Security.Principal.GenericIdentity(up[0], "Basic"), null);
                            }
                            authorizationArgs.RequestAuthorized = _requestAuthorized;
                            break;

                        case WebDAVAuthentication.X509Cert:
                            throw new WebDavNotImplementedException("X509Cert Certificate Digest not currently supported");
                    }
                }
                return;
            }
        }


        WebDAVAuthentication ModuleAuthentication
        {
            get
            {
                return _moduleAuthentication;
            }
        }

        HttpContext Context
        {
            get
            {
                return _httpContext;
            }
        }

        public bool RequestAuthorized
        {
            get
            {
                return _requestAuthorized;
            }
            set
            {
                _requestAuthorized = value;
            }
        }

        /// <summary>
        /// Request Authorization
        /// </summary>
        public void DenyAccess()
        {
            // The status description and body text are both fixed strings.
            Context.Response.StatusCode = 401;
            Context.Response.StatusDescription = "Access Denied";
            if (ModuleAuthentication == WebDAVAuthentication.Basic)
            {
                // The challenge is sent only in Basic mode, using the request's host name as the
                // realm, so a client knows to retry with credentials.
                Context.Response.AppendHeader("WWW-Authenticate", "Basic realm=\"" + Context.Request.Url.Host + "\"");
            }
            Context.Response.Write("401 Access Denied");
            Context.Response.Flush();
            // Flush sends the headers and body first; CompleteRequest then skips the remaining
            // pipeline events.
            Context.ApplicationInstance.CompleteRequest();
        }

        public void ProcessRequest()
        {
            var reqResWorker = new WebDAVReqResWorker();
            // A new worker is created for each call, and the whole response is produced there.
            reqResWorker.ProcessRequest(Context);
        }

        private SecureString GetSecureString(string text)
        {
            // An empty string gives an empty SecureString; the characters are copied one at a
            // time.
            SecureString sec = new SecureString();
            foreach (char c in text)
            {
                sec.AppendChar(c);
            }

            return sec;
        }
    }
}
