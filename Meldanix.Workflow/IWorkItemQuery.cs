using Meldanix.Keywords;
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface for the WorkItemQuery object.
  /// </summary>
  public interface IWorkItemQuery {
    /// <summary>
    /// Whether to respect security access rights when getting the Queue List.
    /// </summary>
    bool RespectSecurityKeywords { get; set; }
    /// <summary>
    /// Whether to enforce user group security when getting the Queue List.
    /// </summary>
    bool EnforceUserGroupSecurity { get; set; }
    /// <summary>
    /// Whether to force distinct results of a query.
    /// </summary>
    bool ForceDistinctResults { get; set; }
    /// <summary>
    /// Whether sort is allowed.
    /// </summary>
    bool AllowSort { get; set; }
    /// <summary>
    /// Whether the default sort order is allowed.
    /// </summary>
    bool AllowDefaultSort { get; set; }
    /// <summary>
    /// Whether to respect AutoFeed or not when getting the Queue List.
    /// </summary>
    bool RespectAutoFeed { get; }
    /// <summary>
    /// Gets the object model implementation of the query strategy.
    /// </summary>
    IQueueQueryStrategy Strategy { get; }
    /// <summary>
    /// Whether to add this query to query history.<br/>
    /// Important: Must be set to true in order to use the history query methods to fetch this query.
    /// </summary>
    bool AddToHistory { get; set; }
    /// <summary>
    /// Whether this query supports the OM's new query methods.
    /// </summary>
    bool SupportsGenerateQueryMethod { get; }
    /// <summary>
    /// Adds work item type ID for the query
    /// </summary>
    void AddWorkItemTypeID(long workItemTypeID);
    /// <summary>
    /// Adds workItem for this query
    /// </summary>
    /// <param name="workItemID"></param>
    /// <param name="workItemClassID"> WorkItem class ID.</param>
    void AddUniqueWorkItemID(long workItemID, long workItemClassID);
    /// <summary>
    /// Counts how many results would be returned by the current query.<br/>
    /// Useful for verifying a query before obtaining its results.
    /// </summary>
    long ExecuteCount();
  }
}
