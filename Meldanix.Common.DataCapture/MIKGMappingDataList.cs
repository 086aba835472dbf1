/*
 * A plain List of MIKGMappingData with no added members.
 */
using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    public class MIKGMappingDataList : List<MIKGMappingData>
    {
    }
}
