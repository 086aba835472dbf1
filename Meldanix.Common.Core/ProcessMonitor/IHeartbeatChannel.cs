namespace Meldanix.Common.Core.ProcessMonitor
{
    public interface IHeartbeatChannel
    {
    }
}
