namespace Meldanix.Batch
{
    using Meldanix;
    
    /// <summary>
    /// Exposes data and behavior that defines a batch process.
    /// </summary>
    public interface IBatchProcess : ICoreObjectIndexedById
    {
        /// <summary>
        /// Determines if the batch process is locked.
        /// </summary>
        /// <returns> True if the batch process is locked; otherwise, False. </returns>
        bool IsLocked();
    }
}
