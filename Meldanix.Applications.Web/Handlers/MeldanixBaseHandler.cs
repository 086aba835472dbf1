/*
 * Base class for the application's HTTP handlers. ProcessRequest subscribes a listener for invalid
 * app server sessions, sets no-cache headers, optionally pings the heartbeat, and then runs the
 * subclass's ProcessHandlerRequest. The listener is created lazily with a fresh request GUID
 * stored in HttpContext.Items, and it sets a flag only for events carrying that GUID. Afterwards
 * the listener is detached, and if the flag was set the response becomes an empty 409 Conflict.
 */
using System;
using System.Net;
using System.Web;
using System.Web.SessionState;
using Meldanix.Applications.Web.Extensions;
using System.Web.UI;
using System.Web.Configuration;

namespace Meldanix.Applications.Web.Handlers
{
    public abstract class MeldanixBaseHandler : MeldanixWebBase, IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// Set only by the listener from CreateInvalidAppServerSessionHandler, and read in
        /// ProcessRequest's finally block.
        /// </summary>
        private bool hasInvalidAppServerSession;
        /// <summary>
        /// Lazy, so the request GUID is created and stored on first use, which happens when
        /// ProcessRequest attaches the listener.
        /// </summary>
        private Lazy<EventHandler<MeldanixWebUtility.InvalidAppServerSessionEventArgs>> _onInvalidAppServerSession;
        protected EventHandler<MeldanixWebUtility.InvalidAppServerSessionEventArgs> OnInvalidAppServerSession { get { return _onInvalidAppServerSession.Value; } }
        protected virtual bool ShouldRefreshSession { get { return true; } }
        /// <summary>
        /// A single Page shared by all handlers, used here only to reach ClientScript for web
        /// resource URLs.
        /// </summary>
        private static readonly Page _CachedPageInstance = new Page();

        public MeldanixBaseHandler()
        {
            _onInvalidAppServerSession = new Lazy<EventHandler<MeldanixWebUtility.InvalidAppServerSessionEventArgs>>(CreateInvalidAppServerSessionHandler);
        }

        private string _obToken = string.Empty;
        protected string OBToken 
        {
            get
            {
                // Once a non-empty token is cached it is kept; while the cache is empty, every
                // read retries the session.
                if( StringUtils.IsNullOrEmpty(_obToken) && 
                    HttpContext.Current != null && 
                    HttpContext.Current.Session != null)
                {
                    const string sessionKey = "_OBToken";
                    var currentSession = HttpContext.Current.Session;
                    if(currentSession[sessionKey] != null)
                    {
                        _obToken = currentSession[sessionKey].ToString();
                    }
                }

                return _obToken;
            }
        }
        
        private string _obTokenUrlEncoded = string.Empty;
        protected string OBTokenUrlEncoded
        {
            get
            {
                if(StringUtils.IsNullOrEmpty(_obTokenUrlEncoded))
                {
                    _obTokenUrlEncoded = HttpUtility.UrlEncode(OBToken);
                }

                return _obTokenUrlEncoded;
            }
        }

        private HttpResponse _response;
        private HttpResponse Response
        {
            get
            {
                if( _response == null )
                {
                    _response = HttpContext.Current.Response;
                }
                
                return _response;
            }
        }

        private HttpSessionState _session;
        private HttpSessionState Session
        {
            get
            {
                if( _session == null )
                {
                    _session = HttpContext.Current.Session;
                }

                return _session;
            }
        }

        /// <summary>
        /// ASP.NET does not reuse a non-reusable instance, so the cached token, response, session
        /// and flag belong to one request unless a subclass overrides this.
        /// </summary>
        public virtual bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            // Attaching first forces the Lazy value, so the request GUID is in Items before the
            // subclass makes any app server call.
            MeldanixWebBase.Soa.AttachInvalidAppServerEventHandler(OnInvalidAppServerSession, CoreSessionID);
            try
            {
                SetCacheHeader(context);
                if (ShouldRefreshSession)
                {
                    MeldanixWebUtility.Heartbeat.Ping();
                }

                ProcessHandlerRequest(context);
            }
            finally
            {
                // Detaching in finally keeps a request that threw from leaving its listener
                // attached. The listener may already have detached itself.
                MeldanixWebBase.Soa.DetachEventHandler(OnInvalidAppServerSession, CoreSessionID);
                if (hasInvalidAppServerSession)
                {
                    // Clears whatever the subclass wrote and sends an empty 409 instead.
                    CreateInvalidAppServerSessionResponse();
                }
            }
        }

        protected virtual void SetCacheHeader(HttpContext context)
        {
            context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            context.Response.Cache.SetNoStore();
        }

        protected abstract void ProcessHandlerRequest(HttpContext context);

        private string CoreSessionID
        {
            get
            {
                // Falls back to an empty string when no core session ID is found, so attach and
                // detach always receive a non-null key.
                return this.GetCoreSessionID() ?? string.Empty;
            }
        }

        private EventHandler<MeldanixWebUtility.InvalidAppServerSessionEventArgs> CreateInvalidAppServerSessionHandler()
        {
            var requestGuid = CreateAndStoreRequestGuid();
            return (sender, e) =>
            {
                if (e.RequestGuid == requestGuid)
                {
                    try
                    {
                        hasInvalidAppServerSession = true;
                    }
                    finally
                    {
                        // The listener detaches itself after the first matching event, and
                        // ProcessRequest's finally detaches it again.
                        MeldanixWebBase.Soa.DetachEventHandler(OnInvalidAppServerSession, CoreSessionID);
                    }
                }
            };
        }

        private string CreateAndStoreRequestGuid()
        {
            var requestGuid = Guid.NewGuid().ToString();
            HttpContext.Current.Items["requestGuid"] = requestGuid;
            return requestGuid;
        }

        protected void CreateInvalidAppServerSessionResponse()
        {
            Response.ClearContent();
            Response.StatusCode = Convert.ToInt32(HttpStatusCode.Conflict);
            Response.SuppressContent = true;
        }

        protected void ApplicationSessionGuard(Login.Context RequiredSessionContext)
        {
            // The stored context is tested as bit flags: access passes when it shares at least one
            // bit with the required context. For example, stored 0b0110 with required 0b0010
            // passes. A missing session entry fails.
            if (Session["LoginContext"] == null || ((Login.Context)Session["LoginContext"] & RequiredSessionContext) == 0)
            {
                throw new Exception("Unauthorized Access: Invalid Session Context");
            }
        }

        protected static void SetCacheHeaderForViewer()
        {
            // A missing or false PreventViewerClientCaching setting falls through to private
            // caching.
            if (Convert.ToBoolean(WebConfigurationManager.AppSettings["PreventViewerClientCaching"]))
            {
                HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
                HttpContext.Current.Response.Cache.SetNoStore();
                return;
            }

            // Otherwise the viewer response may be cached privately for 300 seconds, with matching
            // post-check and pre-check extensions.
            HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.Private);
            HttpContext.Current.Response.Cache.AppendCacheExtension("post-check=300,pre-check=300");
            HttpContext.Current.Response.Cache.SetExpires(DateTime.Now.AddSeconds(300));
        }

        protected string GetWebResourceUrl<T>(string resourceId)
        {
            string returnValue = string.Empty;
            // A null or empty resourceId returns an empty string without asking ClientScript.
            if(StringUtils.IsNotNullOrEmpty(resourceId))
            {
                returnValue = _CachedPageInstance.ClientScript.GetWebResourceUrl(typeof(T), resourceId);
            }

            return returnValue;
        }
    }
}
