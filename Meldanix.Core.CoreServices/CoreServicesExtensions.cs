using System;
using System.Configuration;
using System.Reflection;
using System.Security.Authentication;
using System.Security.Claims;
using System.Security.Principal;
using ConnectionStringProvider.Abstractions;
using Meldanix.Common.Core;
using Meldanix.Core.CoreServices.Logging;
using Meldanix.Core.CoreServices.Options;
using Meldanix.Core.Services;
using Meldanix.Data.Database;
using Meldanix.Logging;
using Meldanix.PlatformRuntimeServices;
using Microsoft.Extensions.DependencyInjection;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.CoreServices
{
    /// <summary>
    /// Class used to register Core Services with .NET's Dependency Injection
    /// </summary>
    public static class CoreServicesExtensions
    {
        /// <summary>
        /// Method used to register Core Services with .NET's Dependency Injection
        /// </summary>
        /// <param name="collection">IServiceCollection which we are registering Core Services with</param>
        /// <example>
        /// <code language="cs">
        /// var builder = WebApplication.CreateBuilder();
        /// builder.Services.RegisterCoreServices();
        /// </code>
        /// </example>
        [Obsolete("This method has been moved to Meldanix.Core.Root.AddOnBaseCoreServices(), call that method instead. This method may be removed in a future Core package release.")]
        public static void RegisterCoreServices(this IServiceCollection collection)
        {
            // Forwards by reflection to Meldanix.Core.Root; if that assembly's type or a method
            // with this exact signature is missing, the call quietly does nothing.
            FindCoreCompositionRootMethod(
                "AddOnBaseCoreServices",
                new[]
                {
                    typeof(IServiceCollection)
                })
               ?.Invoke(null, new object[] { collection });
        }

        /// <summary>
        /// Method used to initialize OnBase Core Runtime Services
        /// </summary>
        /// <param name="provider">IServiceProvider that is needed to initialize</param>
        /// <param name="connectionStrings">Legacy Connection Strings used for the OnBase database.</param>
        /// <param name="options">Optional Core Services options object</param>
        /// <example>
        /// <code language="cs">
        /// app.Services.UseOnBaseCore(meldanixServiceProvider);
        /// </code>
        /// </example>
        [Obsolete("This method has been moved to Meldanix.Core.Root.UseOnBaseCoreServices(), call that method instead. This method may be removed in a future Core package release.")]
        public static void UseOnBaseCore(this IServiceProvider provider, ConnectionStringSettingsCollection connectionStrings, CoreServicesOptions options = null)
        {
            FindCoreCompositionRootMethod(
                "UseOnBaseCoreServices",
                new[]
                {
                    typeof(IServiceProvider),
                    typeof(ConnectionStringSettingsCollection),
                    typeof(CoreServicesOptions)
                })
               ?.Invoke(null, new object[] { provider, connectionStrings, options });
        }

        /// <summary>
        /// Method used to initialize OnBase Core Runtime Services
        /// </summary>
        /// <param name="provider">IServiceProvider that is needed to initialize</param>
        /// <param name="options">Optional Core Services options object</param>
        /// <example>
        /// <code language="cs">
        /// app.Services.UseOnBaseCore(meldanixServiceProvider);
        /// </code>
        /// </example>
        [Obsolete("This method has been moved to Meldanix.Core.Root.UseOnBaseCoreServices(), call that method instead. This method may be removed in a future Core package release.")]
        public static void UseOnBaseCore(this IServiceProvider provider, CoreServicesOptions options = null)
        {
            FindCoreCompositionRootMethod(
                "UseOnBaseCoreServices",
                new[]
                {
                    typeof(IServiceProvider),
                    typeof(CoreServicesOptions)
                })
               ?.Invoke(null, new object[] { provider, options });
        }

        /// <summary>
        /// Method used to register Core Services with the SimpleInjector Container
        /// </summary>
        /// <param name="container"></param>
        public static void RegisterCoreServices(this SimpleInjector.Container container)
        {
            Guard.VerifyArgumentNotNull(container, nameof(container));
            container.Register<IDocumentService, DocumentService>();
            container.Register<IImageContentService, ImageContentServiceImpl>();
            container.Register<IDocumentTypeProvider, DocumentTypeProvider>();
            container.Register<IFileTypeProvider, FileTypeProvider>();
            container.Register<IDocumentTypeGroupProvider, DocumentTypeGroupProvider>();
            container.Register<IKeysetProvider, KeysetProvider>();
            container.Register<IKeywordModule, KeywordModule>();
        }

        private static MethodInfo FindCoreCompositionRootMethod(string methodName, Type[] types)
        {
            // Every library part, Meldanix.Core.Root too, is built into this one assembly.
            var type = typeof(CoreServicesExtensions).Assembly
                               .GetType("Meldanix.Core.Root.CoreServicesExtensions");
            // The parameter types must match exactly, because each overload is selected by its
            // signature.
            return type?.GetMethod(name: methodName, bindingAttr: BindingFlags.Public | BindingFlags.Static, binder: null, types: types, modifiers: null);
        }

        /// <summary>
        /// Retrieves the DSN from the IPrincipal
        /// </summary>
        /// <param name="principal">IPrincipal provided by request</param>
        /// <exception cref="AuthenticationException">Unable to resolve a valid Tenant</exception>
        public static string GetDSN(this IPrincipal principal)
        {
            // The tenant name from the principal is tried first; the "Tenant" claim is the
            // fallback.
            var tenantName = (((IPrincipal)principal)?.GetTenantName());
            if (StringUtils.IsNullOrEmpty(tenantName))
            {
                tenantName = (((IPrincipal)principal) as ClaimsPrincipal)?.FindFirst("Tenant")?.Value;
                if (StringUtils.IsNullOrEmpty(tenantName))
                {
                    throw new System.Security.Authentication.AuthenticationException("Unable to resolve a valid Tenant.");
                }
            }
            return tenantName;
        }

        private static object _connectionStringLock = new object();

        /// <summary>
        /// Retrieves the session from the IPrincipal
        /// </summary>
        /// <param name="principal">IPrincipal provided by request</param>
        /// <param name="connectionStringProvider">Legacy Framework connection string provider</param>
        /// <exception cref="AuthenticationException">Unable to resolve Session from IPrincipal</exception>
        internal static Session GetSessionFromPrincipal(this IPrincipal principal,
                                                        IConnectionStringProvider connectionStringProvider = null)
        {
            if (principal is ClaimsPrincipal claimsPrincipal)
            {
                var dsn = claimsPrincipal.GetDSN();
                var sessionService = new SessionService(dsn);
                // Prefers the "AuthToken" claim and falls back to "SessionID".
                var claim = claimsPrincipal?.FindFirst("AuthToken") ?? claimsPrincipal?.FindFirst("SessionID");
                // Any calls that are needing to be made should be stood up through the connection string within the core session

                if (!TryLocateOrAddConnectionString(dsn, connectionStringProvider))
                {
                    WarningLogWriter.Write("Unable to locate connection information in database cache");
                }
                if (sessionService.GetSession(claim.Value) is not TrustedSession session)
                {
                    throw new System.Security.Authentication.AuthenticationException("Unable to resolve Session from IPrincipal.");
                }

                return session;
            }
            // Returns null for principals other than ClaimsPrincipal, which leaves the services
            // that depend on the session with a null Session.
            WarningLogWriter.Write($"({nameof(Session)}) requires an IPrinciapal of implementation type ClaimsPrincipal to be registered within the IServiceCollection");
            return null;
        }

        internal static bool TryLocateOrAddConnectionString(string tenantId, IConnectionStringProvider provider)
        {
            // The first check runs without the lock so the common case, an existing connection,
            // costs nothing extra.
            if (DatabaseFactory.DoesConnectionStringExist(tenantId))
            {
                return true;
            }

            if (provider is null)
            {
                return false;
            }

            // Checked again inside the lock so that two threads racing for the same tenant add its
            // connection only once.
            lock (_connectionStringLock)
            {
                if (!DatabaseFactory.DoesConnectionStringExist(tenantId))
                {
                    var connectionInfo = provider.GetConnectionString(tenantId);

                    if (connectionInfo is null)
                    {
                        return false;
                    }
                    return DatabaseFactory.AddConnectionString(connectionInfo);
                }
            }

            return true;
        }

        internal static Rendition ToCoreRenditionOrThrow(this IRendition rendition, Session session)
        {
            if(rendition is Rendition foundRendition)
            {
                return foundRendition;
            }

            // For renditions not of the core type, this reloads the rendition by document,
            // revision and file type ID.
            foundRendition = DocumentUtils.GetRendition(session, rendition.Document.ID, rendition.RevisionID, rendition.FileType.ID);
            if (foundRendition == null)
            {
                // 142: Invalid rendition.
                throw new CoreServicesException("Unable to create rendition object. CoreRendition was " + foundRendition + ".",
                                                MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ObjectSessionInvalidRendition));
            }
            return foundRendition;
        }

        internal static long GetPageCount(this IRendition rendition, Session session)
        {
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));
            var coreRendition = ToCoreRenditionOrThrow(rendition, session);
            var queryParams = new DocumentProperties.QueryParameters
            {
                GetPageCountForOLE = true,
                GetPageCountForUnityFormImage = true,
                GetPageCountForText = true
            };
            // Only the document and rendering properties are requested, which is enough to read
            // the page count.
            const DocumentProperties.QueryFlags requestedProperties = DocumentProperties.QueryFlags.Document |
                                             DocumentProperties.QueryFlags.Rendering;
            var renditionProperties =DocumentProperties.GetDocumentProperties(session, coreRendition, requestedProperties, queryParams);
            return renditionProperties.RenderingInfo.PageCount;
        }
    }
}
