using Meldanix.Core.AdvancedAdmin.Common;
using Xunit;

namespace Meldanix.Tests.Infrastructure
{
    /// <summary>
    /// The advanced administration command line: its command and its parameters.
    /// </summary>
    public class AdvancedAdminCommandLineTests
    {
        [Fact]
        public void ACommandAfterAQuotedParameterIsTheCommand()
        {
            var commandLine = new CommandLine("-name=\"Main Server\" /deploy");

            Assert.Equal("deploy", commandLine.CommandName);
            Assert.Equal("Main Server", commandLine.NameValueParameters["name"]);
        }
    }
}
