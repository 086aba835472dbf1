namespace Meldanix.Common.Core.Workflow.Enumerations
{
    /// <summary>
    /// Where a form is taken from.
    /// </summary>
    public enum FormSourceEnum : long
    {
        SelectForm = 0,
        DocumentType = 1,
        KeywordType = 2,
        Property = 3,
        TemplateType = DocumentType,
        Keyword = KeywordType,
    }
}
