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

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        CWPropertyValue = 4,
        Fixed = 5,
        KTValue = 6,
    }
}
