using Meldanix.Data.Legacy;
using Meldanix.Keywords;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// A list of <see cref="FolderTypeXKeywordType"/> rows.
    /// </summary>
    public class FolderTypeXKeywordTypeList : DataObjectList<FolderTypeXKeywordType>, IFolderTypeXKeywordTypeList
    {
    }
}
