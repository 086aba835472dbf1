/*
 * Sets up dependency injection for WorkView in a SimpleInjector container. AddWorkViewCore first
 * makes async scopes the default, so the Session registration gets one instance per scope. It then
 * adds the core service registrations and binds seven data-feed interfaces to singleton
 * implementations. When a scope first needs a Session, GetSessionFromPrincipal builds a
 * SessionService from the principal's DSN and looks the session up by a token claim.
 */
using Meldanix.Core;
using Meldanix.Core.CoreServices;
using Meldanix.WorkView.Services.Core.DataFeedServices;
using Meldanix.WorkView.Services.DataFeedServices;
using SimpleInjector;
using SimpleInjector.Lifestyles;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using DocumentService = Meldanix.WorkView.Services.Core.DataFeedServices.DocumentService;

namespace Meldanix.WorkView.Services.Core
{
    public static class SimpleInjectorExtensions
    {
        public static void AddWorkViewCore(this Container container)
        {
            // The Lifestyle.Scoped registration on the next line uses this default, so a Session
            // lives as long as its async scope and follows the async flow rather than one thread.
            container.Options.DefaultScopedLifestyle = new AsyncScopedLifestyle();
            // Thread.CurrentPrincipal is read each time a new scope resolves Session, not at
            // registration, so the principal in force at that moment decides the session.
            container.Register<Session>(() => GetSessionFromPrincipal(Thread.CurrentPrincipal), Lifestyle.Scoped);
            container.RegisterCoreServices();

            // The full names pick the DataFeedServices interfaces, because both data-feed
            // namespaces are imported. The DocumentService alias picks the Core implementation.
            container.RegisterSingleton<Meldanix.WorkView.Services.DataFeedServices.IObjectService, ObjectService>();
            container.RegisterSingleton<Meldanix.WorkView.Services.DataFeedServices.IFilterService, FilterService>();
            container.RegisterSingleton<IOperationService, OperationService>();
            container.RegisterSingleton<IDatasetService, DatasetService>();
            container.RegisterSingleton<Meldanix.WorkView.Services.DataFeedServices.IDocumentService, DocumentService>();
            container.RegisterSingleton<IHeartbeatService, HeartbeatService>();
            container.RegisterSingleton<IStockService, StockService>();
        }

        /// <summary>
        /// A null principal is not a ClaimsPrincipal, so it takes the warning branch and returns
        /// null.
        /// </summary>
        internal static Session GetSessionFromPrincipal(this IPrincipal principal)
        {
            if(principal is ClaimsPrincipal claimsPrincipal)
            {
                var sessionService = new SessionService(claimsPrincipal.GetDSN());
                // AuthToken is used when present; SessionID is only the fallback.
                var claim = claimsPrincipal.FindFirst("AuthToken") ?? claimsPrincipal.FindFirst("SessionID");
                // The as cast gives null if GetSession returns a session of another type.
                return sessionService.GetSession(claim.Value) as Session;
            }
            else
            {
                // Only a warning is written; nothing is thrown, and the method falls through to
                // return null.
                Meldanix.Logging.WarningLogWriter.Write("(Session) requires an IPrinciapal of implementation type ClaimsPrincipal to be registered within the IServiceCollection");
            }

            return null;
        }
    }
}
