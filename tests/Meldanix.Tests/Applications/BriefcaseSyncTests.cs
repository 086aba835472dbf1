/*
 * Builds a SyncModule through its non-public (ISyncModuleContext, long) constructor with a fake
 * server context. The fake refuses every licence check and workstation registration and records
 * each call in order. The test then checks that sync is refused and which products were asked
 * about, and in what order, for two field application ids.
 */
using System.Collections.Generic;
using System.Reflection;
using Meldanix.Core.Briefcase.Modules;
using Xunit;

namespace Meldanix.Tests.Applications
{
    /// <summary>
    /// The briefcase sync module's licence check for a field application, on a server that holds
    /// no briefcase licence and registers no workstation.
    /// </summary>
    public class BriefcaseSyncTests
    {
        private sealed class UnlicensedServer : ISyncModuleContext
        {
            public readonly List<string> Calls = new List<string>();

            public bool IsLicensedForClientProduct(ClientProductCode product)
            {
                Calls.Add("licensed? " + product);
                return false;
            }

            public bool TryRegisterWorkstationForClientProduct(ClientProductCode product)
            {
                Calls.Add("register " + product);
                return false;
            }
        }

        /// <summary>
        /// GetConstructor gives null when that signature no longer exists, and Invoke then throws.
        /// </summary>
        private static SyncModule Module(ISyncModuleContext context, long fieldApplicationId) =>
            (SyncModule)typeof(SyncModule).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(ISyncModuleContext), typeof(long) }, null)
                .Invoke(new object[] { context, fieldApplicationId });

        [Theory]
        [InlineData(1, new[] { "licensed? BriefcaseForHomeCare", "register BriefcaseForHomeCare" })]
        [InlineData(4, new[] { "register BriefcaseForHomeCare", "licensed? BriefcaseForHomeCare", "licensed? BriefcaseForOffline", "register BriefcaseForOffline" })]
        public void AnUnlicensedServerRefusesSyncAfterAskingForTheFieldApplicationsProducts(long fieldApplicationId, string[] calls)
        {
            var server = new UnlicensedServer();

            Assert.False(Module(server, fieldApplicationId).IsLicensedForSynchronization);
            Assert.Equal(calls, server.Calls);
        }
    }
}
