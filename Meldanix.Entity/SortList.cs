using System.Collections.Generic;

namespace Meldanix.Entity
{
    /// <summary>
    /// A collection of Sorts.
    /// </summary>
    public class SortList : List<Sort>
    {
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public SortList()
            : base()
        {
        }
    }
}
