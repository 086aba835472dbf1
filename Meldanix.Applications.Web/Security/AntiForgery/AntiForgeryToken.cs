using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Configuration;
using System.Web.SessionState;

namespace Meldanix.Applications.Web.Security.AntiForgery
{
    /// <summary>
    /// Token to be used to mitigate CSRF attacks. Apply the token anytime a HTML form is being submitted to the browser.
    /// You can also use this class to apply security to other parts of the code but make sure the context is different so
    /// high security tokens are not being stored in the session.
    /// </summary>
    public class AntiForgeryToken
    {
        /// <summary>
        /// The session key for tokens. Giving a custom context keeps a separate token in a separate
        /// slot.
        /// </summary>
        public const string DEFAULT_CONTEXT = "_OBToken";

        private string Token { get; set; }
        private string _context = DEFAULT_CONTEXT;
        private string Context
        {
            get
            {
                return _context;
            }
            set
            {
                _context = value;
            }
        }

        private HttpSessionState _session = null;
        private HttpSessionState Session
        {
            get
            {
                if (_session == null)
                {
                    _session = HttpContext.Current.Session;
                }
                return _session;
            }
        }

        private bool IsValid { get; set; }

        /// <summary>
        /// Indicates whether the pre application start registration has already run.
        /// </summary>
        private static bool _preApplicationStartFired = false;

        /// <summary>
        /// Issues a new token and stores its GUID in the session, replacing any earlier token for
        /// the same context. Only the most recent form per context validates.
        /// </summary>
        public AntiForgeryToken(string context = "")
        {
            if (StringUtils.IsNotNullOrEmpty(context))
            {
                Context = context;
            }

            SetSecurityToken();
        }

        /// <summary>
        /// Verify that the token is valid for a request.
        /// </summary>
        /// <param name="token">token to be validated.</param>
        /// <param name="context">extension on the session key.</param>
        private AntiForgeryToken(string token, string context = "")
        {
            Token = token;

            if (StringUtils.IsNotNullOrEmpty(context))
            {
                Context = context;
            }

            // A failed check clears Token, so an invalid instance never exposes the submitted
            // value.
            IsValid = IsSecurityTokenValid();

            if (!IsValid)
            {
                Token = null;
            }
        }


        /// <summary>
        /// Verify that the token is still valid. Checks the session to see if it exists
        /// and the stored token is the same as the current token. Will remove the session once called.
        /// </summary>
        /// <returns></returns>
        private bool IsSecurityTokenValid()
        {
            bool result = false;
            if (Session != null && Session[Context] != null)
            {
                //convert the current token to a byte array
                var requestBytes = Convert.FromBase64String(Token.Replace("_", "/").Replace("-", "+"));

                //convert byte array to a string
                string requestId = System.Text.Encoding.UTF8.GetString(requestBytes);
                // The session holds a Guid, and its ToString() format matches the text that was
                // Base64-encoded when the token was issued.
                string storedId = Session[Context].ToString();
                
                //verify that the ids are the same.
                result = StringUtils.IsNotNullOrEmpty(requestId) && storedId.Equals(requestId);
                if (result)
                {
                    // A successful check consumes the token, so each issued token validates at
                    // most once and a resubmitted form fails.
                    Session.Remove(Context);
                }
            }

            return result;
        }

        /// <summary>
        /// Set the current token value. Also set the session to have the token stored on the server.
        /// </summary>
        private void SetSecurityToken()
        {
            var requestGuid = Guid.NewGuid();
            // The GUID's text form is UTF-8 encoded and then Base64-encoded. For example, its 36
            // characters become 48 Base64 characters with no padding.
            var requestId = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(requestGuid.ToString()));
            // "/" and "+" are swapped for "_" and "-" so the token survives in URLs and form
            // fields unescaped.
            requestId = requestId.Replace("/", "_").Replace("+", "-");

            Token = requestId;
            Session[Context] = requestGuid;
        }

        /// <summary>
        /// Method should be used in all pages where forms are submitted via a POST policy. This method generates
        /// a new token and stores it in the Session.
        /// </summary>
        /// <returns></returns>
        public static string Apply(string context = "")
        {
            AntiForgeryToken afv = new AntiForgeryToken(context);
            return afv.Token;
        }

        /// <summary>
        /// Validate the token to a newly validate token. Use a custom context to set apart different tokens stored in the
        /// session state when verifying tokens.
        /// </summary>
        /// <param name="token">Cached browser token from a requesting page.</param>
        /// <param name="context">Custom context when storing a token that has a separate set of security.</param>
        /// <returns></returns>
        public static bool Validate(string token, string context = "")
        {
            // An empty token fails without touching the session.
            bool result = false;
            if (StringUtils.IsNotNullOrEmpty(token))
            {
                AntiForgeryToken afv = new AntiForgeryToken(token, context);
                result = afv.IsValid;
            }
            return result;
        }

        /// <summary>
        /// Application start to register the HttpModule if not already set in the system.
        /// </summary>
        public static void PreApplicationStart()
        {
            // The guard is a plain static flag with no lock, so concurrent first calls could both
            // register the module.
            if (!_preApplicationStartFired)
            {
                _preApplicationStartFired = true;

                bool result = false;
                // A missing or unparsable setting leaves result false, so the module is registered
                // unless the setting is explicitly "true".
                bool.TryParse(WebConfigurationManager.AppSettings["__OverrideAntiForgeryModule"], out result);
                if (!result)
                {
                    //Set the http module to globally apply incase project is setup weirdly.
                    System.Web.HttpApplication.RegisterModule(typeof(Meldanix.Applications.Web.Security.AntiForgery.Modules.AntiForgeryModule));
                }
            }
        }

    }
}
