using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// Rows of foldertypekeyset: the keyword groups of each type.
    /// </summary>
    public class FolderTypeXKeywordGroupList : DataObjectList<foldertypekeyset>, IFolderTypeXKeywordGroupList
    {
    }
}
