using System.Collections.Generic;

namespace Meldanix.Workflow.WorkItemQuery.Results
{
    /// <summary>
    /// Work items a query returned, read forward once: by enumerating them, or by MoveNext and
    /// Current. Disposing releases the reader behind them.
    /// </summary>
    public interface IWorkItemResultsBase : IEnumerable<IWorkItem>, IEnumerator<IWorkItem>
    {
    }
}
