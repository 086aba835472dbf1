namespace Meldanix.Keywords
{
    using System.Collections.Generic;
    
    /// <summary>
    /// Runtime keyword records for the transaction history associated with a document type change.
    /// </summary>
    public interface IDocTypeChangeKeywordRecords
    {
        /// <summary>
        /// Gets or sets the mapping of all keyword type ids of keyword type groups
        /// that have restricted access levels to their restricted keyword type ids.
        /// </summary>
        IDictionary<long, IHistoricalRestrictedConfigTracker> KeywordTypeRestrictionLevels { get; set; }
    }
}
