namespace Meldanix.PlatformRuntimeServices
{
    public enum StateStoreType
    {
        /// <summary>
        ///  Shoudl only be used for single server scenarios for caching or data stroage of small better size.
        /// </summary>
        InMemory
    }

    /// <summary>
    /// SlidingExpiration is in seconds; the in-memory store turns it into a TimeSpan.
    /// </summary>
    public interface IStateStoreConfiguration
    {
        StateStoreType Type { get; }

        long SlidingExpiration { get; }
    }

    /// <summary>
    /// Represents configuration settings which can be used to configure PlatformRuntimeServices services.
    /// </summary>
    public interface IPlatformRuntimeServicesConfiguration
    {
        /// <summary>
        /// The in-memory configuration returns a new object on every read.
        /// </summary>
        IStateStoreConfiguration StateStoreConfig { get; }
    }

    /// <summary>
    /// An interface which provides a factory method to create IPlatformRuntimeServicesConfiguration configuration objects.
    /// </summary>
    public interface IPlatformRuntimeServicesConfigurationFactory
    {
        /// <summary>
        /// The runtime services call this only when their state store is first used.
        /// </summary>
        IPlatformRuntimeServicesConfiguration CreateConfiguration();
    }
}
