namespace Meldanix.Common.Core.ProcessMonitor
{
    /// <summary>
    /// The role of the scheduler service.
    /// </summary>
    public class SchedulerServiceRole : ServerRole
    {
        public override string Role
        {
            get { return "SchedulerService"; }
        }
    }
}
