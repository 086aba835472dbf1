/*
 * Kinds of evaluator, numbered from zero in the order declared, so None is 0 and MultiKeywordType
 * is 17; inserting a member renumbers every later one.
 */
namespace Meldanix.Common.Core
{
    public enum EvaluatorType
    {
        None,
        FileType,
        DocumentType,
        Keyword,
        AdHoc,
        ScanningMultiKeywordType,
        KeywordConditional,
        DocumentStatus,
        ScanningNotDocumentType,
        Default,
        NotDocumentType,
        Operation,
        Greater,
        NoCondition,
        NotEqualTo,
        Equal,
        Placeholder,
        MultiKeywordType,
    }
}
