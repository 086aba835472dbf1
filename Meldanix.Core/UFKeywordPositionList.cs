using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents a list of UFKeywordPositions.
    /// </summary>
    public class UFKeywordPositionList : DataObjectList<UFKeywordPosition>
    {
    }
}
