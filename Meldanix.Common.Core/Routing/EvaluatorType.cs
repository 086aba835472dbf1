namespace Meldanix.Common.Core.Routing
{
    public enum EvaluatorType
    {
        Keyword,
        AdHoc,
        FileType,
        DocumentType,
        ScanningNotDocumentType,
        ScanningMultiKeywordType,
        DocumentStatus,
        None,
        KeywordConditional
    }
}
