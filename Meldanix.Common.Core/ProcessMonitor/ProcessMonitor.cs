using Meldanix.Types;

namespace Meldanix.Common.Core.ProcessMonitor
{
    /// <summary>
    /// Starts the heartbeats by which a process tells the application server that it is alive.
    /// </summary>
    public static class ProcessMonitor
    {
        /// <summary>
        /// Starts the heartbeat of the role through the given channel.
        /// </summary>
        public static ServerHeartbeat CreateHeartbeat(ServerRole role, IHeartbeatChannel channel)
        {
            Guard.VerifyArgumentNotNull(role, nameof(role));
            Guard.VerifyArgumentNotNull(channel, nameof(channel));
            return new ServerHeartbeat(role, channel);
        }

        /// <summary>
        /// Starts the heartbeat of the role through the service client of the application server
        /// at the given URL.
        /// </summary>
        public static ServerHeartbeat CreateHeartbeat(ServerRole role, string url)
        {
            return CreateHeartbeat(role, new ServiceHeartbeatChannel(url));
        }
    }
}
