using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// Provides a collection of ScanningLogHistoryEntry objects.
    /// </summary>
    public class ScanningLogHistoryResults : DataObjectList<ScanningLogHistoryEntry>
    {
    }
}
