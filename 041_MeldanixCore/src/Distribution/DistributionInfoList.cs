using Meldanix.Data.Legacy;
using Meldanix.Canvas.Core;

namespace Meldanix.Core.Distribution
{
    /// <summary>
    /// A list of distribution queue requests.
    /// </summary>
    public class DistributionInfoList : DataObjectList<DistributionInfo>
    {
        #region Constructor
        public DistributionInfoList() { }
        #endregion
    }
}
