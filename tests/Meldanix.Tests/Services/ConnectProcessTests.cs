/*
 * A ConnectProcess whose login information is supplied by the ServiceLocationRequired handler,
 * with an empty second location argument, must throw from BeginConnect an ArgumentException whose
 * message mentions the data source.
 */
using System;
using Meldanix.Services.Client;
using Xunit;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// The desktop programs' connect process (part 093) when its login cannot be set up.
    /// </summary>
    public class ConnectProcessTests
    {
        [Fact]
        public void ALoginThatCannotBeSetUpReportsItsErrorToTheCaller()
        {
            using (var connect = new ConnectProcess())
            {
                connect.ServiceLocationRequired += (sender, e) => e.ServiceLoginInformation = new ServiceLoginInformation
                {
                    ServiceLocation = new ServiceLocation("OnBase", string.Empty, "http://127.0.0.1:4910/Service.asmx"),
                    UserName = "MANAGER",
                    Password = "password"
                };

                // The error comes straight from BeginConnect, before any asynchronous result
                // exists.
                ArgumentException error = Assert.Throws<ArgumentException>(() => connect.BeginConnect(null, null));
                Assert.Contains("datasource", error.Message);
            }
        }
    }
}
