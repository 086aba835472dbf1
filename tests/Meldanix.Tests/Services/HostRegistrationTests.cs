/*
 * Builds each host's dependency container through its registration extension and checks what it
 * resolves. One SimpleInjector container serves the data feed services, another serves the app
 * services inside an async scope, and a Microsoft service collection checks that its scoped
 * document service refuses a principal without a tenant. Auto-verification is off on both
 * SimpleInjector containers, so registering does not construct services bound to a request.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using Meldanix.Core;
using Meldanix.Core.Root;
using Meldanix.ResponsiveApps.Services.Core;
using Meldanix.WorkView.Services.Core;
using Microsoft.Extensions.DependencyInjection;
using SimpleInjector;
using SimpleInjector.Lifestyles;
using Xunit;
using WorkViewFeed = Meldanix.WorkView.Services.DataFeedServices;
using Apps = Meldanix.ResponsiveApps.Services.Services;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// The service registrations that outside hosts call: each resolves the services it registers
    /// as such a host resolves them.
    /// </summary>
    public class HostRegistrationTests
    {
        [Fact]
        public void AddWorkViewCoreResolvesEveryDataFeedService()
        {
            // Verifying would build the session of a request; this host resolves services alone.
            var container = new Container { Options = { EnableAutoVerification = false } };
            container.AddWorkViewCore();
            Type[] services =
            {
                typeof(WorkViewFeed.IObjectService), typeof(WorkViewFeed.IFilterService), typeof(WorkViewFeed.IOperationService),
                typeof(WorkViewFeed.IDatasetService), typeof(WorkViewFeed.IDocumentService), typeof(WorkViewFeed.IHeartbeatService),
                typeof(WorkViewFeed.IStockService),
            };

            // Only the namespace of each resolved implementation is compared, so any concrete
            // class in that namespace passes. GetInstance throws if any of the seven interfaces is
            // unregistered.
            Assert.All(services, s => Assert.Equal("Meldanix.WorkView.Services.Core.DataFeedServices", container.GetInstance(s).GetType().Namespace));
        }

        [Fact]
        public void AddResponsiveAppsCoreResolvesItsServicesAndRegistersTheSessionOfTheRequest()
        {
            Container container = new Container { Options = { EnableAutoVerification = false } }.AddResponsiveAppsCore();

            // Resolution happens inside an async scope, so any registration with a scoped
            // lifestyle has an active scope to live in.
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                Assert.IsType<Meldanix.ResponsiveApps.Services.Core.Services.AppsService>(container.GetInstance<Apps.IAppsService>());
                Assert.IsType<Meldanix.ResponsiveApps.Services.Core.Services.AuthenticationService>(container.GetInstance<Apps.IAuthenticationService>());
                Assert.IsType<Meldanix.ResponsiveApps.Services.Core.Services.StockService>(container.GetInstance<Apps.IStockService>());
            }
            // The session, content and document services are only checked for a registration and
            // are never resolved, so nothing here has to build them.
            Assert.NotNull(container.GetRegistration(typeof(Session)));
            Assert.NotNull(container.GetRegistration(typeof(Apps.IContentService)));
            Assert.NotNull(container.GetRegistration(typeof(Apps.IDocumentService)));
        }

        [Fact]
        public void AddOnBaseCoreServicesScopesTheCoreServicesToTheSessionOfTheRequestsPrincipal()
        {
            var collection = new ServiceCollection();
            collection.AddOnBaseCoreServices();
            // The test adds the principal itself as a scoped service after the core registrations,
            // and its empty claims identity carries no claims at all.
            collection.AddScoped<IPrincipal>(_ => new ClaimsPrincipal(new ClaimsIdentity()));

            // Every descriptor must be scoped, including the test's own principal, so a core
            // registration with any other lifetime fails here.
            Assert.All(collection, d => Assert.Equal(ServiceLifetime.Scoped, d.Lifetime));
            Assert.Contains(collection, d => d.ServiceType == typeof(Meldanix.IDocumentService));
            using (ServiceProvider provider = collection.BuildServiceProvider())
            using (IServiceScope scope = provider.CreateScope())
            {
                // A principal that names no tenant has no session to give the document service.
                var refused = Assert.Throws<System.Security.Authentication.AuthenticationException>(() => scope.ServiceProvider.GetRequiredService<Meldanix.IDocumentService>());
                Assert.Equal("Unable to resolve a valid Tenant.", refused.Message);
            }
        }
    }
}
