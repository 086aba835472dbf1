namespace Meldanix.Workflow
{
    /// <summary>
    /// Kind of a form or export field (FieldOrderTypes, panelfield.fieldtype). Keyword is 0 and
    /// Property 1, as the stored field lists read them; KeywordGroup and Keywords, and Constant,
    /// FieldText and Text, are one kind under the names the callers use.
    /// </summary>
    public enum FieldType : long
    {
        Keyword = 0,
        Property = 1,
        KeywordGroup = 2,
        Keywords = KeywordGroup,
        Constant = 3,
        FieldText = Constant,
        Text = Constant
    }
}
