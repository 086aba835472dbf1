using System.Collections.Generic;
using System.Diagnostics.Contracts;

namespace Meldanix.PlatterManagement.Core.PlatterAccess
{  
    // This class is just a container for the LinkedList used in IDGVolumeAccess
    internal class DGPlatterAccessList : LinkedList<IDGPlatterAccess>
    {
        /// <summary>
        /// Platters are kept in search order, which is the order they were added.
        /// </summary>
        public DGPlatterAccessList() : base() { }
    }
}
