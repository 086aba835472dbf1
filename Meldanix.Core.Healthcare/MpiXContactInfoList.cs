/*
 * Typed list of contact entries returned by GetContactInfo.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Healthcare
{
    public class MpiXContactInfoList : DataObjectList<MpiXContactInfo>
    {
    }
}
