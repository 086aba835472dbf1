/*
 * Typed list of distribution history objects, with no members of its own.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Distribution
{
    public class DistributionHistoryList : DataObjectList<DistributionHistory>
    {
        public DistributionHistoryList() { }
    }
}
