using Meldanix.Data.Legacy;
using Meldanix.Keywords;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// A list of <see cref="DocumentTypeXKeywordType"/> rows.
    /// </summary>
    public class DocumentTypeXKeywordTypeList : DataObjectList<DocumentTypeXKeywordType>, IDocumentTypeXKeywordTypeList
    {
    }
}
