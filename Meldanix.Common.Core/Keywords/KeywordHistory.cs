using System.Collections.Generic;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// The keyword changes of a keyword package, in the order they were made.
    /// </summary>
    public class KeywordHistory : List<KeywordHistoryItem>
    {
    }
}
