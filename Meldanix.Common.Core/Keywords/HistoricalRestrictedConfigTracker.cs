using System.Collections.Generic;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// The document types on which a keyword type was hidden or read-only, gathered over the
    /// document type changes of one tracked entry.
    /// </summary>
    public class HistoricalRestrictedConfigTracker : IHistoricalRestrictedConfigTracker
    {
        public ISet<long> IsHiddenOn { get; set; } = new HashSet<long>();

        public ISet<long> IsReadOnlyOn { get; set; } = new HashSet<long>();
    }
}
