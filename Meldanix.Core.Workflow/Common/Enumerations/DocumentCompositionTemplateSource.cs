namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// Where the document composition takes its template from.
    /// </summary>
    public enum DocumentCompositionTemplateSource : long
    {
        DocumentTemplate = 0,
        Template = DocumentTemplate,
        KeywordTable = 1,
        Keyword = KeywordTable,
        Property = 2,
        User = 3,
        /// <summary>The user picks the template when the task runs.</summary>
        Runtime = User,
        StaticValue = 4,
        KeywordBased = 5,
        RelatedKeywordBased = 6,
        PropertyBased = 7,
    }
}
