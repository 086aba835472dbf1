/*
 * Typed list of Workstation objects returned by GetAllWorkstations.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    public class WorkstationList : DataObjectList<Workstation>
    {
    }
}
