namespace Meldanix.Common.Core.ProcessMonitor
{
    /// <summary>
    /// The role of the ArchiveLink service.
    /// </summary>
    public class ArchiveLinkRole : ServerRole
    {
        public override string Role
        {
            get { return "ArchiveLink"; }
        }
    }
}
