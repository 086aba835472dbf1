using System.Collections.Generic;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The values a data set gives for a search term.
    /// </summary>
    public class GetDatasetValuesResult
    {
        public IList<string> Values { get; set; } = new List<string>();

        /// <summary>True when one of the values equals the search term.</summary>
        public bool SearchTermIsExactMatch { get; set; }
    }
}
