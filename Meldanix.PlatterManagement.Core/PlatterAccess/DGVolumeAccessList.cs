using System.Collections.Generic;

namespace Meldanix.PlatterManagement.Core.PlatterAccess
{
    /// <summary>
    /// Volume accesses kept in ascending order of volume number.
    /// </summary>
    internal class DGVolumeAccessList : SortedList<long, IDGVolumeAccess>
    {
        public DGVolumeAccessList() : base() { }
    }
}
