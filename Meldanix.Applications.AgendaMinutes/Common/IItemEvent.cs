using Meldanix.Applications.Minutes.Common;

namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>
    /// An event of an agenda item (roll call, minute, motion, vote): it hangs off its item and takes
    /// a place in the item's event order.
    /// </summary>
    public interface IItemEvent {
        long ParentID { get; }
        EventOrder EventOrder { get; set; }
    }
}
