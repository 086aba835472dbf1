namespace Meldanix.Common.Core.ProcessMonitor
{
    /// <summary>
    /// The role of a fax integration service; the service name is its friendly name.
    /// </summary>
    public class FaxIntegrationServiceRole : ServerRole
    {
        public FaxIntegrationServiceRole(string serviceName)
        {
            FriendlyName = serviceName;
        }

        public override string Role
        {
            get { return "FaxIntegrationService"; }
        }
    }
}
