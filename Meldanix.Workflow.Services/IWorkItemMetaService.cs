using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.WorkItemMeta;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Query;

namespace Meldanix.Workflow.Services
{
  /// <summary>
  /// Metadata, lookup, query and delete operations for work items, grouped by work item type.
  /// </summary>
  public interface IWorkItemMetaService
  {
    /// <summary>
    /// This will verify that the given work item type is registered with the
    /// Workflow Engine.
    /// </summary>
    /// <remarks>This <c>IWorkItemType</c> is currently only allowed to be
    /// Content or WorkHandlers for the Workflow Engine. Additional <c>IWorkItemType</c>s may
    /// be added in the future. It is important that C# API consumers always verify that the
    /// <c>IWorkItemType</c> they are using is valid.</remarks>
    /// <param name="workItemType">The work item type.</param>
    /// <returns>Returns true if this is a valid <c>IWorkItemType</c> for Workflow Engine,
    /// otherwise returns false.</returns>
    bool IsValidWorkItemType(long workItemType);

    /// <summary>
    /// This will verify that the given work item type is registered with the
    /// Workflow Engine.
    /// </summary>
    /// <remarks>This <c>IWorkItemType</c> is currently only allowed to be
    /// Content or WorkHandlers for the Workflow Engine. Additional <c>IWorkItemType</c>s may
    /// be added in the future. It is important that C# API consumers always verify that the
    /// <c>IWorkItemType</c> they are using is valid.</remarks>
    /// <param name="workItemType">The work item type.</param>
    /// <returns>Returns true if this is a valid <c>IWorkItemType</c> for Workflow Engine,
    /// otherwise returns false.</returns>
    bool IsValidWorkItemType(WorkItemType workItemType);

    /// <summary>
    /// Gets the table information for a work item type.
    /// </summary>
    /// <param name="dataSourceName">Name of the data source.</param>
    /// <param name="workItemType">Type of the work item.</param>
    /// <param name="classID">The class identifier.</param>
    /// <returns>A <see cref="WorkItemTypeTableInfo"/> containing table information about a Work Item.</returns>
    WorkItemTypeTableInfo GetWorkItemTypeTableInfo(string dataSourceName, WorkItemType workItemType, long classID);

    /// <summary>
    /// Shows whether classID matters for this work item type; for some types it can be ignored.
    /// </summary>
    bool DoesWorkItemTypeRequireClassID(WorkItemType workItemType, long classID);

    IWorkItemTypeClass GetWorkItemClass(ISession session, WorkItemType workItemType, long classID);

    /// <summary>
    /// When applySecurity is false, the lookup skips the security filtering the caller would
    /// otherwise get.
    /// </summary>
    IWorkItem FindWorkItem(ISession session, WorkItemID id, bool applySecurity);

    /// <summary>
    /// The same lookup with security applied, as the type-and-ID shorthand below.
    /// </summary>
    IWorkItem FindWorkItem(ISession session, WorkItemID id);

    IWorkItem FindWorkItem(
      ISession session,
      WorkItemType workItemType,
      long id,
      long classID,
      bool applySecurity);

    /// <summary>
    /// This overload takes no applySecurity flag, so the setting it uses is decided by the
    /// implementation.
    /// </summary>
    IWorkItem FindWorkItem(ISession session, WorkItemType workItemType, long id, long classID);

    /// <summary>
    /// Builds a query from the queue's query strategy. The overload that also takes originalQuery
    /// builds on that query instead of starting a new one.
    /// </summary>
    IWorkItemQuery CreateWorkItemQuery(ISession session, IQueueQueryStrategy characteristics);

    IWorkItemQuery CreateWorkItemQuery(
        ISession session,
        IQueueQueryStrategy characteristics,
        IWorkItemQuery originalQuery);

    /// <summary>
    /// Queries the items on the other side of a portfolio relation, shaped by the given options.
    /// </summary>
    IRelatedWorkItemQuery CreateRelatedItemsQuery(
      ISession session,
      IPortfolioRelation relation,
      IRelatedItemQueryOptions options);

    /// <summary>
    /// The same operation appears on IWorkItemService; both take a session and a work item.
    /// </summary>
    void DeleteWorkItem(ISession session, IWorkItem workItem);

    /// <summary>
    /// Gets all fields associated with the given work item type.
    /// </summary>
    /// <param name="workItemType">The type of work item to get fields for.</param>
    /// <returns>An instance of <see cref="IWorkItemMeta"/> for the given work item type.</returns>
    IWorkItemMeta GetWorkItemMeta(WorkItemType workItemType);
  }
}
