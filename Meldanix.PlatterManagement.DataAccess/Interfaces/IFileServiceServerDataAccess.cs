using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    /// <summary>
    /// This is the interface for File Service Server Data Access methods.
    /// </summary>
    public interface IFileServiceServerDataAccess
    {
        /// <summary>
        /// Retrieves all File Service Servers
        /// </summary>
        FileServiceServerList GetFileServiceServers();
    }
}
