using System.Collections.Generic;

namespace Meldanix.Common.Core.Healthcare
{
    /// <summary>The sort columns of a list, the first one sorting first.</summary>
    public class SortColumnList : List<SortColumn>
    {
    }
}
