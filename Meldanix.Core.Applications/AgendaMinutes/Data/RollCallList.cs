/*
 * Typed DataObjectList of RollCall items with no members of its own.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class RollCallList : DataObjectList<RollCall>
    {
    }
}
