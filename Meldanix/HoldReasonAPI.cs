namespace Meldanix
{
    using Meldanix;
    
    
    /// <summary>
    /// Use this interface to identify and work with a document hold.
    /// </summary>
    public interface IHold : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        
        /// <summary>
        /// Get the hold reason for a given hold.
        /// </summary>
        IHoldReason HoldReason { get; }
        
        /// <summary>
        /// Get the user ID linked to a hold.
        /// </summary>
        /// <returns>The User ID.</returns>
        long UserID { get; }
    }

    /// <summary>
    /// The reason a hold was placed.
    /// </summary>
    public interface IHoldReason : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName, INameLocalized
    {
        /// <summary>
        /// A longer text than the name.
        /// </summary>
        string Description { get; }
    }
}
