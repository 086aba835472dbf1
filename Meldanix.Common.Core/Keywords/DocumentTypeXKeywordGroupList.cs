using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// Rows of doctypekeyset: the keyword groups of each type.
    /// </summary>
    public class DocumentTypeXKeywordGroupList : DataObjectList<doctypekeyset>, IDocumentTypeXKeywordGroupList
    {
    }
}
