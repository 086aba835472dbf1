namespace Meldanix.Common.Core.ProcessMonitor
{
    /// <summary>
    /// The role of the application server.
    /// </summary>
    public class ApplicationServerRole : ServerRole
    {
        public override string Role
        {
            get { return "ApplicationServer"; }
        }
    }
}
