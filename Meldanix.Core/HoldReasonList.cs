/*
 * Typed list of hold reasons; HoldReasonSet.GetReasons fills one per set.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    public class HoldReasonList : DataObjectList<HoldReason>
    {
        public HoldReasonList()
        {
        }

    }
}
