/*
 * Records server start, heartbeat and stop for a workstation number, server type and server name,
 * and lists running servers of a given type.
 */
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    public interface IRegisteredServerDataAccess
    {
        /// <summary>
        /// Only the start call also stores the URI, flags and version.
        /// </summary>
        void UpdateForServerStart(string uri, PlatterManagementServerFlags flags, string version, long workstationNum, RegisteredServerType serverType, string serverName);
        void UpdateServerHeartbeat(long workstationNum, RegisteredServerType serverType, string serverName);
        void UpdateForServerStop(long workstationNum, RegisteredServerType serverType, string serverName);
        RegisteredServerList FindRunningServers(RegisteredServerType serverType);
    }
}
