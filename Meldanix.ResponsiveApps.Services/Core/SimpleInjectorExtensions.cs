/*
 * Registers the responsive apps services in a SimpleInjector container, including a per-scope
 * Session built from the session cookie. The Session factory reads the cookie into a principal and
 * assigns Thread.CurrentPrincipal. It then loads the Session using the principal's DSN and its
 * AuthToken or SessionID claim.
 */
using Meldanix.Authentication;
using Meldanix.Core;
using Meldanix.Core.CoreServices;
using Meldanix.Logging;
using Meldanix.ResponsiveApps.Services.Core.Services;
using Meldanix.ResponsiveApps.Services.Services;
using Meldanix.Services;
using Meldanix.Services.Attributes;
using SimpleInjector;
using SimpleInjector.Lifestyles;
using System;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using System.Web;

namespace Meldanix.ResponsiveApps.Services.Core
{
    public static class SimpleInjectorExtensions
    {
        public static Container AddResponsiveAppsCore(this Container container)
        {
            // Lifestyle.Scoped below relies on this default, so each async scope builds its
            // Session once.
            container.Options.DefaultScopedLifestyle = new AsyncScopedLifestyle();

            container.Register(() =>
            {
                // The principal is assigned before the lookup; if the cookie's session is not
                // found, it is null, and the factory then returns null after writing a warning.
                Thread.CurrentPrincipal = GetPrincipalFromCookie();
                return GetSessionFromPrincipal(Thread.CurrentPrincipal);
            }, Lifestyle.Scoped);

            container.RegisterCoreServices();

            container.Register<IAppsService, AppsService>();
            container.Register<IAuthenticationService, AuthenticationService>();
            container.Register<IStockService, StockService>();
            container.Register<Meldanix.ResponsiveApps.Services.Services.IDocumentService, Meldanix.ResponsiveApps.Services.Core.Services.DocumentService>();
            container.Register<IContentService, ContentService>();

            return container;
        }

        internal static Session GetSessionFromPrincipal(this IPrincipal? principal)
        {
            if(principal is not null && principal is ClaimsPrincipal claimsPrincipal)
            {
                var sessionService = new SessionService(claimsPrincipal.GetDSN());
                // AuthToken takes precedence over SessionID when both claims exist; with neither
                // claim, reading Value throws.
                var sessionClaim =
                    claimsPrincipal?.FindFirst("AuthToken") ??
                    claimsPrincipal?.FindFirst("SessionID");
                return sessionService.GetSession(sessionClaim!.Value) as Session;
            }

            WarningLogWriter.Write("(Session) requires an IPrinciapal of implementation type ClaimsPrincipal to be registered within the IServiceCollection");
            return null;
        }

        private static SessionClaimsPrincipal GetPrincipalFromCookie()
        {
            // HttpContext.Current and the named cookie are dereferenced directly, so calling this
            // outside a request, or without the cookie, throws.
            var cookie = new SessionCookie(HttpContext.Current.Request.Cookies.Get("Cookie.Session.OnBase.Meldanix").Value);
            if (string.IsNullOrWhiteSpace(cookie.SessionId) || string.IsNullOrWhiteSpace(cookie.Dsn))
            {
                throw new ArgumentException($"Session Cookie is incorrectly formatted: {cookie.Value}");
            }

            var appsService = new AppServices();
            Session session = null;
            if (!appsService.TryGetSession(cookie.SessionId, out session))
            {
                ErrorViewerWriter.WriteMessage($@"Session ID {cookie.SessionId} was not found.");
                return null;
            }

            return new SessionClaimsPrincipal(cookie.SessionId, session.DataSourceName, session.User.ID);
        }
    }
}
