using System.Collections.Generic;

namespace Meldanix.Common.Core.Mobile.Keywords
{
    /// <summary>
    /// A cascading data set and its keyword types, in the set's level order.
    /// </summary>
    public class CascadingDataSetKeywordInfo
    {
        public long CascadingDataSetId { get; set; }

        public List<long> KeywordTypeIds { get; set; }
    }
}
