using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// Provides a collection of RimLogHistoryEntry objects and
    /// implements generic methods for manipulating them.
    /// </summary>
    public class RimLogHistoryEntryList: DataObjectList<RimLogHistoryEntry>
    {
    }
}
