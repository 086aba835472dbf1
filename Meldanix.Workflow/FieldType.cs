namespace Meldanix.Workflow
{
    /// <summary>
    /// Kind of a form or export field (FieldOrderTypes, panelfield.fieldtype). Keyword is 0 and
    /// Property 1, as the stored field lists read them; KeywordGroup and Keywords, and Constant,
    /// FieldText and Text, are one kind under the names the callers use. ID (4, chosen) marks
    /// a task configuration value that names an item by its ID.
    /// </summary>
    public enum FieldType : long
    {
        Keyword = 0,
        Property = 1,
        KeywordGroup = 2,
        Keywords = KeywordGroup,
        Constant = 3,
        FieldText = Constant,
        Text = Constant,
        // An item named by its ID (an ItemIDOrNameWrapper holding an item ID).
        ID = 4
    }
}
