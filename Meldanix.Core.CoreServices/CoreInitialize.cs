using System;
using System.Security.Principal;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.CoreServices.Options;
using Meldanix.Core.Registration;
using Meldanix.Core.Services;
using Meldanix.PlatformRuntimeServices;
using Meldanix.Types;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.CoreServices
{
    public static class CoreInitialize
    {
        /// <summary>
        /// Attach to the DI collection to resolve IDocumentService.
        /// </summary>
        /// <param name="collection">>Instance, that wrapps a collection of services</param>
        public static void AddMeldanixCoreServices(this IServiceCollection collection)
        {
            Guard.VerifyArgumentNotNull(collection, nameof(collection));
            // Scoped, so the session is resolved once per scope from the request's IPrincipal. The
            // connection-string provider is optional and may be absent.
            collection.TryAddScoped(provider => provider.GetRequiredService<IPrincipal>().GetSessionFromPrincipal(provider.GetService<ConnectionStringProvider.Abstractions.IConnectionStringProvider>()));
            // ISession resolves to the same scoped Session instance rather than building a second
            // one.
            collection.TryAddScoped<ISession>(session => session.GetService<Session>()); // Convenience for the SDK
            // TryAdd leaves registrations the host already made in place, so hosts can substitute
            // their own implementations.
            collection.TryAddScoped<IDocumentService, DocumentService>();
            collection.TryAddScoped<IImageContentService, ImageContentServiceImpl>();
            collection.TryAddScoped<IFileTypeProvider, FileTypeProvider>();
            collection.TryAddScoped<IDocumentTypeProvider, DocumentTypeProvider>();
            collection.TryAddScoped<IDocumentTypeGroupProvider, DocumentTypeGroupProvider>();
            collection.TryAddScoped<IKeysetProvider, KeysetProvider>();
            collection.TryAddScoped<IKeywordModule, KeywordModule>();
        }
        /// <summary>
        /// Initialize Core Runtime Services.
        /// Use this method when you don't want to use the .NET DI container and instead would like to use another IoC container framework in .NET.
        /// </summary>
        /// <param name="provider">IServiceProvider that is needed to initialize</param>
        /// <param name="options">optional Core Services provider options</param>
        /// <example>
        /// <code language="cs">
        /// CoreInitialize.MeldanixCoreInitialize(serviceProvider, null);
        /// </code>
        /// </example>
        public static void MeldanixCoreInitialize(this IServiceProvider provider, CoreServicesOptions options)
        {
            Guard.VerifyArgumentNotNull(provider, nameof(provider));
            // The static resolver is replaced only when one is supplied, so a null option keeps
            // any earlier resolver.
            if (options?.Resolver != null)
            {
                ListenerResolverFactory.ListenerResolver = options.Resolver;
            }

            // Falls back to a new LoggerFactory when the container has none registered.
            var logFactory = provider.GetService<ILoggerFactory>() ?? new LoggerFactory();
            // Sets a process-wide static instance, so the last call to this method wins.
            PlatformRuntimeServicesFactory.Instance = new PlatformRuntimeServicesFactory(
                                                                                         logFactory,
                                                                                         new CoreServicesPlatformRuntimeServicesConfigFactory(options)
                                                                                        );
        }
    }
}
