using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Query;

#pragma warning disable 1591 

namespace Meldanix.Workflow.WorkItemMeta
{
    /// <summary>
    /// Provides metadata on workflow item types.
    /// </summary>
    public interface IWorkItemMeta
    {
        /// <summary>
        /// Each work item type registers one implementation of this metadata through
        /// IWorkItemMetaRegistration.
        /// </summary>
        WorkItemType WorkItemType { get; }

        /// <summary>
        /// Indicates whether a work item type has/supports item types.
        /// i.e. true = Document, Customer, false = Process, Task
        /// </summary>
        bool SupportsItemTypes { get; }

        /// <summary>
        /// Some classes of a type need a class ID to identify their items.
        /// </summary>
        bool DoesWorkItemTypeRequireClassID(long classID);

        /// <summary>
        /// Describes the table layout used for items of the given class in the named data source.
        /// </summary>
        WorkItemTypeTableInfo GetWorkItemTypeTableInfo(string dataSourceName, long classID);

        /// <summary>
        /// With applySecurity false the item is returned without the user's security checks.
        /// </summary>
        IWorkItem FindWorkItem(ISession session, long id, long classID, bool applySecurity);

        /// <summary>
        /// Removes the given item through the session's data source.
        /// </summary>
        void DeleteWorkItem(ISession session, IWorkItem workItem);

        /// <summary>
        /// Gets the the class(workflowitemtype) configured in the datasource
        /// assigned to the session.  Gets the type so information about the 
        /// fields can be fetched without querying the database since the information
        /// does not change often.
        /// </summary>
        IWorkItemTypeClass GetWorkItemClass(ISession session, long classID);

        /// <summary>
        /// The query is built for the queue settings given in characteristics.
        /// </summary>
        IWorkItemQuery CreateWorkItemQuery(ISession session, IQueueQueryStrategy characteristics);

        /// <summary>
        /// Creates a WorkItemQuery for a given session and query settings.  If an original
        /// query is provided, it is used as an architecture for the new query by 
        /// reusing its main table info.
        /// </summary>
        /// <param name="session">session object.</param>
        /// <param name="characteristics">query settings.</param>
        /// <param name="originalQuery">original query.</param>
        /// <returns>a new work item query object. </returns>
        IWorkItemQuery CreateWorkItemQuery(ISession session, IQueueQueryStrategy characteristics, IWorkItemQuery originalQuery);

        /// <summary>
        /// Creates a query that searches for related workitems based on a portfolio relation
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="relation">portfolio relation</param>
        /// <param name="options">options for the query</param>
        /// <returns>a IRelatedWorkItemQuery</returns>
        IRelatedWorkItemQuery CreateRelatedItemsQuery(ISession session, IPortfolioRelation relation, IRelatedItemQueryOptions options);
    }
}
