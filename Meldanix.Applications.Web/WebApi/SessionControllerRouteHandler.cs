using System.Web;
using System.Web.Http.WebHost;
using System.Web.Routing;
using System.Web.SessionState;

namespace Meldanix.Applications.Web.WebApi
{
    /// <summary>
    /// Custom control handler that implements System.Web.SessionState.IRequiresSessionState
    /// so that we can use the session variable in our WebApi application.
    /// </summary>
    public class SessionControllerHandler : HttpControllerHandler, IRequiresSessionState
    {
        /// <summary>
        /// Adding IRequiresSessionState makes ASP.NET load the session for Web API requests.
        /// </summary>
        public SessionControllerHandler(RouteData routeData)
            : base(routeData) { }
    }

    /// <summary>
    /// Custom route handler class that implements System.Web.SessionState.IRequiresSessionState
    /// so that we can use session in our WebApi application.
    /// </summary>
    public class SessionControllerRouteHandler : HttpControllerRouteHandler
    {
        /// <summary>
        /// Returns the session-enabled handler in place of the default HttpControllerHandler.
        /// </summary>
        protected override IHttpHandler GetHttpHandler(RequestContext requestContext)
        {
            return new SessionControllerHandler(requestContext.RouteData);
        }
    }
}
