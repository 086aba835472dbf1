using System.Collections.Generic;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// What a tracked entry keeps over document type changes: the restriction history of each
    /// keyword type.
    /// </summary>
    public class DocTypeChangeKeywordRecords : IDocTypeChangeKeywordRecords
    {
        public IDictionary<long, IHistoricalRestrictedConfigTracker> KeywordTypeRestrictionLevels { get; set; } = new Dictionary<long, IHistoricalRestrictedConfigTracker>();
    }
}
