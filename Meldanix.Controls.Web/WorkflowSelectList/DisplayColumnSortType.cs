namespace Meldanix.Controls.Web.WorkflowSelectList
{
    /// <summary>
    /// The display column type a sort column sends to the search; type 1 sorts by keyword type id
    /// and every other type sorts by the column's attribute.
    /// </summary>
    internal enum DisplayColumnSortType
    {
        KeywordType = 1
    }
}
