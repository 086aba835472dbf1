using Meldanix.Unity.Workflow;
using System;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Provides event data for the BeforeExecuteFilter event.
    /// </summary>
    /// <example>
    /// The example below shows how to use the data provided by a WorkViewBeforeExecuteFilterEventArgs
    /// object. This involves obtaining the list of filters as well as the current filter query that 
    /// is going to occur. 
    /// 
    /// <code>
    /// 
    /// // Obtain the list of filters in the event
    /// FilterList filters = args.Application.WorkView.Filters;
    /// 
    /// foreach(Filter filter in filters)
    /// {
    ///     Console.WriteLine(String.Format("Filter Name: {0}", filter.Name));
    /// }
    /// 
    /// Filter dbFilter = args.Application.WorkView.FilterList["Database Filter"];
    /// 
    /// ClientFilterQuery query = args.FilterQuery;
    ///
    /// string someValue = String.Empty;
    ///
    /// foreach (ClientFilterQueryCriteria criteria in query.Criteria)
    /// {
    ///     if(criteria.Filter.ID == dbFilter.ID)
    ///     {
    ///         Get that value in the criteria and modify it in some way
    ///         someValue = (string)criteria.Values[0];
    /// 
    ///         criteria.Values[0] = String.Format("[ImageNow] {0}", someValue);
    /// 
    ///         Console.WriteLine(String.Format("Filter Value: {0}", criteria.Values[0]));
    ///     }
    /// }
    /// </code>
    /// </example>
    public sealed class WorkViewBeforeExecuteFilterEventArgs : WorkViewEventArgs
    {
        /// <summary>
        /// Gets the filter query to be performed.
        /// </summary>
        public ClientFilterQuery FilterQuery { get; }


        /// <summary>
        /// Scripts can edit the criteria values of this query before it runs, as the example shows,
        /// because the same instance is exposed.
        /// </summary>
        internal WorkViewBeforeExecuteFilterEventArgs(
            Application application,
            ClientFilterQuery filterQuery,
            PropertyBag sessionPropertyBag) :
            base(application, sessionPropertyBag)
        {
            // This is the same query instance the caller holds, so edits made by a handler are
            // seen by the caller.
            FilterQuery = filterQuery;
        }
    }
}
