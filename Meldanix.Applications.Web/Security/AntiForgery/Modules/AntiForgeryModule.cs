/*
 * HTTP module that checks an anti-forgery token before the handler runs. It checks only pages and
 * handlers derived from the Meldanix base classes, plus the script-service session wrapper. The
 * token is read from the request and compared with the session's _OBToken value, falling back to
 * the session manager's collision tokens. A request that fails both checks and is not excused by
 * handler type or by the handler's IgnoreVerb flags is logged and answered with a 403. Its content
 * is then suppressed and the request is completed.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Meldanix.Applications.Web.Utilities;

namespace Meldanix.Applications.Web.Security.AntiForgery.Modules
{
    public class AntiForgeryModule : IHttpModule
    {
        /// <summary>
        /// Name looked up in the header, query string and form by GetUserToken. It is public and
        /// writable, so changing it changes where tokens are read from.
        /// </summary>
        public static String TOKEN_NAME = "OBToken";
        /// <summary>
        /// Compared against the handler type's ToString, which joins a nested type to its outer
        /// type with a plus sign.
        /// </summary>
        private static String WEB_SERVICE = "System.Web.Script.Services.ScriptHandlerFactory+HandlerWrapperWithSession";
        private static Boolean? _isEnabled;

        #region static methods

        /// <summary>
        /// Computed once per application domain. The first read scans the registered module names
        /// for AntiForgeryModule and caches the answer in the static field, so later reads never
        /// scan again. That first read needs a current HttpContext.
        /// </summary>
        public static Boolean IsEnabled
        {
            get
            {
                if (!_isEnabled.HasValue)
                {
                    _isEnabled = false;
                    foreach (Object key in HttpContext.Current.ApplicationInstance.Modules.Keys)
                    {
                        if (((String)key).Equals("AntiForgeryModule"))
                        {
                            _isEnabled = true;
                            break;
                        }
                    }
                }
                return _isEnabled.Value;
            }
        }

        /// <summary>
        /// The module's own path calls this without withException, so a rejected request only gets
        /// the 403. The headers are flushed first, and SuppressContent then drops anything the
        /// handler would write. CompleteRequest skips ahead to the end of the pipeline.
        /// </summary>
        private static void ValidateRequest(HttpContext context, Boolean withException = false)
        {
            // A request with no session, or whose session has no sessionId entry, is never
            // rejected.
            if (HasSession(context) && !IsTokenValid(context))
            {
                String message = String.Format("Invalid Token {0}", context.Request.RawUrl);

                Logging.ErrorViewerWriter.WriteMessage(message);

                HttpResponse response = context.Response;
                response.StatusCode = 403;
                response.Flush();
                response.SuppressContent = true;
                context.ApplicationInstance.CompleteRequest();
                if(withException)
                {
                    throw new HttpException(403, message);
                }
            }
        }

        private static Boolean HasSession(HttpContext context)
        {
            return (context.Session != null && context.Session["sessionId"] != null);
        }

        private static Boolean IsTokenValid(HttpContext context)
        {
            Boolean result = DoesTokenMatch(context);
            if (!result)
            {
                result = IsRequestWhitelisted(context);
            }
            return result;
        }

        private static Boolean DoesTokenMatch(HttpContext context)
        {
            Boolean result = false;
            String tokenId = GetAcceptedToken(context.Session);
            // Until the session holds an _OBToken value, every request passes, so checking starts
            // only once a token has been issued.
            if (StringUtils.IsNullOrEmpty(tokenId))
            {
                result = true;
            }
            else
            {
                String acceptedToken = GetUserToken(context.Request);
                // The comparison is exact and case-sensitive; a token found in the session
                // manager's collision list is accepted as well.
                if (tokenId.Equals(acceptedToken))
                {
                    result = true;
                }
                else
                {
                    SessionManager sessionManager = SessionManager.Current;
                    if (sessionManager.CollisionOBTokens != null)
                    {
                        result = sessionManager.CollisionOBTokens.Contains(acceptedToken);
                    }
                }
            }
            return result;
        }

        private static Boolean IsRequestWhitelisted(HttpContext context)
        {
            Boolean result = false;
            IHttpHandler handler = context.Handler;
            // A whitelisted handler type name skips the verb check entirely.
            if (_whitelistedHandlers.Contains(handler.GetType().FullName))
            {
                result = true;
            }
            else
            {
                IgnoreVerb ignoreVerb = GetAcceptedIgnoreVerb(handler);
                // Only GET and POST can be excused by the handler's IgnoreVerb flags; a request
                // with any other verb and a bad token is rejected.
                switch (context.Request.RequestType)
                {
                    case "GET":
                        if (ignoreVerb.HasFlag(IgnoreVerb.GET))
                        {
                            result = true;
                        }
                        break;
                    case "POST":
                        if (ignoreVerb.HasFlag(IgnoreVerb.POST))
                        {
                            result = true;
                        }
                        break;
                }
            }
            return result;
        }

        private static IgnoreVerb GetAcceptedIgnoreVerb(IHttpHandler handler)
        {
            return AntiForgeryAttributeCache.Instance.Read(handler);
        }

        private static String GetAcceptedToken(HttpSessionState session)
        {
            String result = String.Empty;
            if (session["_OBToken"] != null)
            {
                result = session["_OBToken"].ToString();
            }
            return result;
        }

        /// <summary>
        /// Checks the header first, then the query string, then the form. When a form posts the
        /// field twice, ASP.NET joins the values with a comma, so "abc,abc" becomes "abc". Empty
        /// pieces are skipped, so ",abc" also gives "abc".
        /// </summary>
        private static String GetUserToken(HttpRequest request)
        {
            String result = String.Empty;
            result = request.Headers[TOKEN_NAME];
            if (StringUtils.IsNullOrEmpty(result))
            {
                result = request.QueryString[TOKEN_NAME];
            }
            if (StringUtils.IsNullOrEmpty(result))
            {
                result = request.Form[TOKEN_NAME];
                if (StringUtils.IsNotNullOrEmpty(result))
                {
                    result = result.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[0];
                }
            }
            return result;
        }

        #endregion

        #region helpers

        private static readonly String[] _whitelistedHandlers =
        {
            "System.RuntimeType"
            , "System.Web.Handlers.TransferRequestHandler"
            , "Infragistics.Web.UI.EditorControls.CaptchaImageHandler"
        };

        public void Init(HttpApplication context)
        {
            context.PreRequestHandlerExecute += new EventHandler(PreRequestHandlerExecute);
        }

        private void PreRequestHandlerExecute(object sender, EventArgs e)
        {
            HttpContext Context = GetHttpContext(sender);
            // Only requests whose handler type derives from MeldanixBasePage or
            // MeldanixBaseHandler, or is the script-service session wrapper, are validated; all
            // others pass untouched.
            if (IsHandlerOfMeldanixType(Context))
            {
                ValidateRequest(sender);
            }
        }

        private void ValidateRequest(object sender)
        {
            ValidateRequest(((HttpApplication)sender).Context);
        }

        private Boolean IsHandlerOfMeldanixType(HttpContext context)
        {
            Boolean result = false;
            Type handlerType = GetHandlerType(context);
            if (handlerType != null)
            {
                // IsSubclassOf is false for a base class itself, so a handler whose type is
                // exactly MeldanixBasePage is not checked.
                result = handlerType.IsSubclassOf(typeof(MeldanixBasePage)) ||
                    handlerType.IsSubclassOf(typeof(Handlers.MeldanixBaseHandler)) ||
                    handlerType.ToString().Equals(WEB_SERVICE);
            }
            return result;
        }

        private Type GetHandlerType(HttpContext context)
        {
            Type result = null;
            // With no current handler the type stays null and the request is not validated.
            if (context.CurrentHandler != null)
            {
                result = context.CurrentHandler.GetType();
            }
            return result;
        }

        private HttpContext GetHttpContext(object sender)
        {
            return ((HttpApplication)sender).Context;
        }

        public void Dispose()
        {
        }

        #endregion
    }
}
