namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// Lets callers tell whether an in-memory item was set up against an older repository version.
    /// </summary>
    public interface IItemConfigVersion
    {
        /// <summary>
        /// This is the configuration repository version of the item at the time that it was configured in memory.
        /// </summary>
        long ConfiguredWithVersion { get; }
    }
}
