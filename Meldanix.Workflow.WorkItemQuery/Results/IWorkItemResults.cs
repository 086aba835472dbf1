namespace Meldanix.Workflow.WorkItemQuery.Results
{
    /// <summary>
    /// Results of a work item query with their display columns; Refresh runs the query again.
    /// </summary>
    public interface IWorkItemResults : IWorkItemResultsBase, IWorkItemDisplay
    {
        void Refresh();
    }
}
