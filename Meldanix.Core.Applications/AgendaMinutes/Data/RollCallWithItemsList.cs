using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.WorkView;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Container class for a RollCall paired with its RollCallItems.
    /// </summary>
    public class RollCallWithItems
    {
        /// <summary>
        /// Public fields with no initializer, so a new instance has both RollCall and RollCallItems
        /// null until the caller assigns them.
        /// </summary>
        public RollCall RollCall;

        /// <summary>
        /// Holds the attendance entries belonging to RollCall above.
        /// </summary>
        public RollCallItemList RollCallItems;
    }

    /// <summary>
    /// Generic list of RollCallWithItems objects.
    /// </summary>
    public class RollCallWithItemsList : List<RollCallWithItems>
    {

    }
}
