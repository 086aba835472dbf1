using System.Collections.Generic;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// What the hashed keyword data cache parks over document type changes: the multi-instance
    /// records and the other values the destination could not hold, and the restriction history of
    /// each keyword type.
    /// </summary>
    public class DTChangeKeywordRecords
    {
        public List<RestrictedKeywordRecords> Mikgs { get; set; } = new List<RestrictedKeywordRecords>();

        public List<RestrictedKeyword> SakgAndSikg { get; set; } = new List<RestrictedKeyword>();

        public Dictionary<long, HistoricalRestrictedConfigTracker> KeywordTypeRestrictionLevels { get; set; } = new Dictionary<long, HistoricalRestrictedConfigTracker>();
    }
}
