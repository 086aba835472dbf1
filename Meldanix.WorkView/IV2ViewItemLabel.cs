using System;
using FenteLor;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView
{
    /// <summary>
    /// This interface represents a WorkView v2 view item label
    /// </summary>
    public interface IV2ViewItemLabel : IV2ViewItem, IDataObjectContainer<rmviewitemlabel>
    {
        /// <summary>
        /// A label view item, tied to its view by ViewID.
        /// </summary>
        string DisplayName { get; set; }
        ItemType Type { get; set; }
        string ItemName { get; set; }
        long ViewID { get; set; }
    }
}
