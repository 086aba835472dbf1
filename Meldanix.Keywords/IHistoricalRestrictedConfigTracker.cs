namespace Meldanix.Keywords
{
    using System.Collections.Generic;
    
    /// <summary>
    /// Represents the restricted keyword types and restriction flags a document has been in when a document type change occurs.
    /// </summary>
    public interface IHistoricalRestrictedConfigTracker
    {
        /// <summary>
        /// Gets or sets the set of keyword type ids that are Hidden for a document in the document type being exited.
        /// </summary>
        ISet<long> IsHiddenOn { get; set; }
        /// <summary>
        /// Gets or sets the set of keyword type ids that are ReadOnly for a document in the document type being exited.
        /// </summary>
        ISet<long> IsReadOnlyOn { get; set; }
    }
}
