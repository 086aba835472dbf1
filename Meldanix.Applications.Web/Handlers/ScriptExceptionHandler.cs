/*
 * Reads a form-posted script exception report and passes its fields, the client's host name and
 * address and the current session's user name to ScriptExceptionProfile.Write. The handler does
 * not refresh session activity and carries an AntiForgery attribute for session-less requests.
 */
using System.Web;
using Meldanix.Applications.Web.Security.AntiForgery;
using Meldanix.Applications.Web.Utilities;

namespace Meldanix.Applications.Web.Handlers
{
    /// <summary>
    /// Handler that processes script exception HTTP requests
    /// </summary>
    [AntiForgery( IgnoreVerb.SessionLess, "Page does not change data." )]
    public class ScriptExceptionHandler : MeldanixBaseHandler
    {
        /// <summary>
        /// Should the handler refresh session activity
        /// </summary>
        protected override bool ShouldRefreshSession
        {
            // Returning false means these report posts do not count as session activity.
            get { return false; }
        }

        /// <summary>
        /// Processes the request
        /// </summary>
        /// <param name="context">HTTP context</param>
        protected override void ProcessHandlerRequest( HttpContext context )
        {
            string action = context.Request.Form[ "action" ];

            // Fields missing from the post read as null and go to Write unchecked.
            string message = context.Request.Form[ "message" ];
            string module = context.Request.Form[ "module" ];
            string userAgent = context.Request.Form[ "userAgent" ];
            string method = context.Request.Form[ "method" ];
            string url = context.Request.Form[ "url" ];
            string name = context.Request.Form[ "name" ];
            string sourceLine = context.Request.Form[ "sourceLine" ];
            string number = context.Request.Form[ "number" ];

            // The null check guards ToLower, and the lowercase comparison makes
            // "LogScriptException" match too. Any other or missing action writes nothing.
            if ( action != null && action.ToLower() == "logscriptexception" )
            {
                ScriptExceptionProfile.Write( message, module, userAgent, method, url, name, sourceLine, number, context.Request.UserHostName, context.Request.UserHostAddress, SessionManager.Current.UserName );
            }
        }
    }
}
