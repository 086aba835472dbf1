namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// Where the document composition takes its template from.
    /// </summary>
    public enum DocumentCompositionTemplateSource : long
    {
        DocumentTemplate = 0,
        KeywordTable = 1,
        Property = 2,
        User = 3,
        Template = DocumentTemplate,
        Keyword = KeywordTable,
        KeywordBased = 4,
        RelatedKeywordBased = 5,
        PropertyBased = 6,
        StaticValue = 7,
    }
}
