namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// Abstract factory that serves as a proxy to instantiate and return <see cref="StorageProvider" /> instances.
    /// </summary>
    public class StorageProviderFactory
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        /// <param name="session">OnBase session.</param>
        public StorageProviderFactory(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Creates and returns a <see cref="StorageProvider"/> instance.
        /// </summary>
        public virtual StorageProvider GetStorageProvider() => new StorageProvider(_session);

        private readonly Session _session;
    }
}
