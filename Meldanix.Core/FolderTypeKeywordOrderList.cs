using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// List of FolderTypeKeywordOrder
    /// </summary>
    /// <seealso cref="T:Meldanix.Data.Legacy.DataObjectList`1"/>
    internal sealed class FolderTypeKeywordOrderList : DataObjectList<FolderTypeKeywordOrder>
    {
    }
}
