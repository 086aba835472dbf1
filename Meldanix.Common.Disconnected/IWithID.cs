namespace Meldanix.Common.Disconnected
{
    /// <summary>
    /// Provides access to the ID of an object.
    /// </summary>
    public interface IWithID
    {
        /// <summary>
        /// Gets the ID.
        /// </summary>
        long ID { get; }
    }
}
