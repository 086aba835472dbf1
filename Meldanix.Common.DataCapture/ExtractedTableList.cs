using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The line item tables found on a document; older stored extraction data holds only this list.
    /// </summary>
    public class ExtractedTableList : List<ExtractedTable>
    {
    }
}
