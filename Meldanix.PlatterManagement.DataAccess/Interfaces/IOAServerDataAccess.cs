using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    /// <summary>
    /// This is the interface for OA Server Data Access methods.
    /// </summary>
    public interface IOAServerDataAccess
    {
        /// <summary>
        /// Retrieves all OA Servers
        /// </summary>
        OaServerList GetServers();
    }
}
