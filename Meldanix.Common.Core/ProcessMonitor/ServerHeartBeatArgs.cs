using System;

namespace Meldanix.Common.Core.ProcessMonitor
{
    /// <summary>
    /// The answer to a heartbeat: the heartbeat id to send next time, whether the process must
    /// drop its cache, and whether its data source name is known.
    /// </summary>
    public class ServerHeartBeatArgs : EventArgs
    {
        public long HeartbeatId { get; set; }
        public bool ResetCache { get; set; }
        public bool IsDSNValid { get; set; }
        public string DataSourceName { get; set; }
    }
}
