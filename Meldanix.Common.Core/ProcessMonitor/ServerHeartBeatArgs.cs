namespace Meldanix.Common.Core.ProcessMonitor
{
    public class ServerHeartBeatArgs
    {
    }
}
