namespace Meldanix.PlatterManagement.Core.StorageImpl.DDS
{
    /// <summary>
    /// Tracks DDS file servers for the licensed datasource.
    /// </summary>
    internal interface IDDSServerManager
    {
        /// <summary>
        /// Check this before registering or using DDS servers.
        /// </summary>
        bool IsDDSLicensed { get; }

        /// <summary>
        /// Will return if the file server provided is a DDS server that exists in-use by the datasource
        /// </summary>
        bool IsDDSFileServerInUse(string fileServerName);

        /// <summary>
        /// Registeres a DDS file server and associates it with the licensed datasource.
        /// </summary>
        /// <param name="fileServerName">Name of the file server</param>
        /// <param name="bInUse">Flag if we're about to use this file server to access files</param>
        /// <param name="bStateUnknown">Flag if we do NOT know if this file server is in use</param>
        void RegisterDDSFileServer(string fileServerName, bool bInUse, bool bStateUnknown);

        /// <summary>
        /// Tests whether the given path has to be accessed through a DDS server.
        /// </summary>
        bool IsForcedDDSServer(string path);
    }
}
