/*
 * Reads cross-reference info, templates, document type links, and tokens for an item type and a
 * type number.
 */
namespace Meldanix.Core.Data
{
    public interface ICrossReferenceDataAccess
    {
        CrossReferenceInfoList GetCrossReferenceInfo();
        CrossReferenceTemplateInfoList GetCrossReferenceTemplateInfoList();
        DocumentTypeCrossReferenceList GetDocumentTypeCrossReferences();
        CrossReferenceTokenList GetCrossReferenceTokens(long itemTypeNum, long type);
    }
}
