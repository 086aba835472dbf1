/*
 * Registers WorkView's services into a fresh ServiceCollection only to learn which service types
 * the initializer declares. It then resolves each of those types from the program's own
 * ServiceProvider.Provider and collects a message for every one that fails.
 */
using System;
using System.Linq;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// WorkView's services as the program's container holds them: ServiceProvider runs
    /// Meldanix.Core.Workview.WorkViewProviderInitializer when it is first built.
    /// </summary>
    public class WorkViewServicesTests
    {
        [Fact]
        public void EveryServiceTheWorkViewInitializerRegistersResolvesFromTheProgramsContainer()
        {
            var coll = new ServiceCollection();
            Meldanix.Core.Workview.WorkViewProviderInitializer.Initialize(coll);

            // Open generic registrations are skipped because they cannot be resolved without type
            // arguments; Distinct checks a service type registered more than once only once.
            var failed = coll.Where(d => !d.ServiceType.IsGenericTypeDefinition)
                .Select(d => d.ServiceType).Distinct()
                .Select(t =>
                {
                    // GetBaseException puts the innermost failure in the message rather than an
                    // exception wrapping it.
                    try { ServiceProvider.Provider.GetRequiredService(t); return null; }
                    catch (Exception ex) { return t.FullName + ": " + ex.GetBaseException().Message; }
                })
                .Where(m => m != null).ToList();

            // Guards against an initializer that registers little or nothing, which would let the
            // next check pass with nothing to resolve.
            Assert.True(coll.Count > 300, coll.Count.ToString());
            Assert.True(failed.Count == 0, string.Join("\n", failed));
        }
    }
}
