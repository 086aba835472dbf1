namespace Meldanix.Controls.Web.WorkflowSelectList
{
    /// <summary>
    /// Keys of the workflow select list's columns that the list formats itself; each name is the
    /// column's key in WorkflowSelectColumnCollection.
    /// </summary>
    internal enum SelectColumns
    {
        EntryDate
    }
}
