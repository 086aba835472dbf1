/*
 * Registers the Content Composer providers, services and HTTP clients in a dependency injection
 * container, so callers resolve them by interface. Providers and services become singletons only
 * when their interface has no registration yet. The token and REST services are added as typed
 * HTTP clients without cookie handling. The identity discovery cache is built lazily from app
 * settings.
 */
using Meldanix.ContentComposer.Core.WorkItem;
using Meldanix.ContentComposer.Shared.Rest;
using Meldanix.ContentComposer.Shared.Services;
using IdentityModel.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System.Configuration;
using System.Net.Http;

namespace Meldanix.ContentComposer.Core.Providers {
    public static class ContentComposerProviderInitializer{
        public static void Initialize(IServiceCollection coll){
            // TryAddSingleton skips an interface that is already registered, so a caller that
            // registers its own implementation before Initialize keeps it; otherwise one instance
            // is shared for the container's lifetime.
            coll.TryAddSingleton<IContentComposerProfileProvider, ContentComposerProfileProvider>();
            coll.TryAddSingleton<IContentComposerProcessProvider, ContentComposerProcessProvider>();
            coll.TryAddSingleton<IContentComposerDocumentProvider, ContentComposerDocumentProvider>();
            coll.TryAddSingleton<IContentComposerBundleWorkItemMeta, ContentComposerBundleWorkItemMeta>();
            coll.TryAddSingleton<ICoreAbsPlatterMangementProvider, CoreAbsPlatterMangementProvider>();
            coll.TryAddSingleton<ICoreAbsStorageProviderProvider, CoreAbsStorageProviderProvider>();
            coll.TryAddSingleton<ICoreAbsDocumentStoragePropertiesProvider, CoreAbsDocumentStoragePropertiesProvider>();
            coll.TryAddSingleton<ICoreAbsDataSourceProvider, CoreAbsDataSourceProvider>();
            coll.TryAddSingleton<ICoreAbsKeywordRecordProvider, CoreAbsKeywordRecordProvider>();
            coll.TryAddSingleton<ICoreAbsEISSerializationRuleProvider, CoreAbsEISSerializationRuleProvider>();
            coll.TryAddSingleton<ICoreAbsOnbaseObjectFactoryProvider, CoreAbsOnbaseObjectFactoryProvider>();
            coll.TryAddSingleton<ICoreAbsEISServiceUtilProvider, CoreAbsEISServiceUtilsProvider>();
            coll.TryAddSingleton<IAbsStreamReaderProvider, AbsStreamReaderProvider>();
            coll.TryAddSingleton<ICoreAbsExtensionToFileTypeMimeTypeMapProvider, CoreAbsExtensionToFileTypeMimeTypeMapProvider>();
            coll.TryAddSingleton<ICoreAbsSerializerOptionsProvider, CoreAbsSerializerOptionsProvider>();

            coll.TryAddSingleton<IIdentityService, IdentityService>();
            coll.TryAddSingleton<IContentComposerConfigurationService, ContentComposerConfigurationService>();

            // ITokenService is a typed client whose HttpClient comes from the factory; UseCookies
            // is false, so the pooled handler keeps no cookie container between requests.
            coll.AddHttpClient<ITokenService,TokenService>().ConfigurePrimaryHttpMessageHandler(() => { 
                return new HttpClientHandler() { UseCookies = false }; 
            });
            coll.AddHttpClient<IContentComposerService, ContentComposerServiceREST>().ConfigurePrimaryHttpMessageHandler(() => { 
                return new HttpClientHandler() { UseCookies = false }; 
            });
            // The factory runs when IDiscoveryCache is first resolved, using the
            // IHttpClientFactory that the AddHttpClient calls register. The authority is the
            // trimmed ContentComposerIdpPath app setting, or null if the key is absent, and the
            // policy requires HTTPS.
            coll.TryAddSingleton<IDiscoveryCache>(r => {
                var factory = r.GetRequiredService<IHttpClientFactory>();
                return new DiscoveryCache(
                    ConfigurationManager.AppSettings["ContentComposerIdpPath"]?.Trim(),
                    () => factory.CreateClient("discovery"),
                    new DiscoveryPolicy {
                        RequireHttps = true
                    }
                );
            });
        }
    }
}
