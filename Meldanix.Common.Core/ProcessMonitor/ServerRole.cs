namespace Meldanix.Common.Core.ProcessMonitor
{
    public enum ServerRole
    {

    }
}
