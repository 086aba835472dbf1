using System.Text;
using Meldanix.Core.AdvancedAdmin;
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;
using Meldanix.Core.AdvancedAdmin.Factories;
using Meldanix.Services.Client;
using Xunit;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// Stored credentials are read back only by the component instance that secured them, and the
    /// connection factory sends credentials without an application server to the database.
    /// </summary>
    public class SecuredCredentialsTests
    {
        [Fact]
        public void OnlyTheSecuringInstanceReadsTheStoredCredentials()
        {
            var secured = new SecuredCredentials("Scheduler1", ComponentType.UnityScheduler, "OnBase", null,
                "svc", Encoding.UTF8.GetBytes("secret"), ServiceLoginInformation.AuthType.OnBase, 0, true);

            var same = new SecuredCredentials("Scheduler1", ComponentType.UnityScheduler, secured.Base64EncodedSecuredData);
            Assert.Equal("svc", same.UserName);
            Assert.Equal("OnBase", same.DataSourceName);
            Assert.Equal("DirectConnection", ConnectionFactory.CreateConnection(same).GetType().Name);

            var other = new SecuredCredentials("Scheduler2", ComponentType.UnityScheduler, secured.Base64EncodedSecuredData);
            Assert.False(other.CredentialsAvailable);
        }
    }
}
