/*
 * Extends IKeywordRecordTypeProvider with read-only properties for keyword record types and for
 * sorted document type and folder type keyword group links.
 */
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core.Data {
    public interface IKeywordRecordTypeDataAccess : Meldanix.IKeywordRecordTypeProvider {
        KeywordRecordTypeList KeywordRecordTypes { get; }

        DocumentTypeXKeywordGroupList DocumentTypesXKeywordGroupsSorted { get; }

        FolderTypeXKeywordGroupList FolderTypesXKeywordGroupsSorted { get; }
    }
}
