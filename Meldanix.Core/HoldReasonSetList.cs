/*
 * Typed list of hold reason sets, as built by HoldReasonSet's loader.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    public class HoldReasonSetList : DataObjectList<HoldReasonSet>
    {
        public HoldReasonSetList()
        {
        }
    }
}
