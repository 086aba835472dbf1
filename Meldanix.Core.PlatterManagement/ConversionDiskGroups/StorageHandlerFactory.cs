namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// Abstract factory that serves as a proxy to instantiate and return <see cref="StorageHandler" /> instances.
    /// </summary>
    public class StorageHandlerFactory
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        /// <param name="session">OnBase session.</param>
        public StorageHandlerFactory(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Creates and returns a <see cref="StorageHandler"/> instance.
        /// </summary>
        /// <param name="fileType">The <see cref="FileType"/>.</param>
        public virtual StorageHandler GetStorageHandler(FileType fileType) => StorageHandler.GetStorageHandler(_session, fileType);

        private readonly Session _session;
    }
}
