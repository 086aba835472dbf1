/*
 * Typed list of queued distribution requests, returned by the locked batch lookup.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Distribution
{
    public class DistributionInfoList : DataObjectList<DistributionInfo>
    {
        #region Constructor
        public DistributionInfoList() { }
        #endregion
    }
}
