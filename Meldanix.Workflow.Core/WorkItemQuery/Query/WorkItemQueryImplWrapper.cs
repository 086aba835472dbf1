using System.Collections.Generic;
using Meldanix.Common.Core.Keywords;
using System.Text;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Results;
using ISession = Meldanix.ISession;
using ISortableQuery = Meldanix.Core.ISortableQuery;

namespace Meldanix.Workflow.Core.WorkItemQuery.Query
{
  /// <summary>
  /// A Wrapper class around a real Work Item Query found in scripts for querying purposes.
  /// </summary>
  public class WorkItemQueryImplWrapper:IWorkItemQueryImpl, ISortableQuery
  {
    /// <summary>
    /// Returns the Workflow Table Queries
    /// </summary>
    public WorkflowTablesQueryWrapper WorkflowTablesQueryWrapper
    {
      // This forwards to the wrapped query, so it reflects that query's tables and not a copy held
      // by the wrapper.
      get { return WorkItemQuery.WorkflowTablesQueryWrapper; }
    }
    /// <summary>
    /// Construct a WorkItemQuery Wrapper from a workflow script based work queue.
    /// </summary>
    /// <remarks>
    /// See <see cref="IWorkItemQueryCollection.Where" />
    /// </remarks>
    /// <param name="session">Session</param>
    /// <param name="queue">Queue</param>
    /// <param name="options">Query Options</param>
    public WorkItemQueryImplWrapper( ISession session, IQueue queue, QueueQuerySettings options )
    {
      Guard.DoNotVerify( session );
      Guard.DoNotVerify( queue );
      Guard.DoNotVerify( options );
      // The queue builds the real query; the cast fails at runtime if the queue returns something
      // that is not an IWorkItemQueryImpl.
      _workItemQuery = (IWorkItemQueryImpl)queue.CreateWorkItemQuery( session, options );
    }
    /// <summary>
    /// Construct a WorkItemQuery Wrapper from a workflow script based work queue.
    /// </summary>
    /// <remarks>
    /// See <see cref="IWorkItemQueryCollection.Where" />
    /// </remarks>
    /// <param name="session">Session</param>
    /// <param name="queue">Queue</param>
    /// <param name="options">Query Options</param>
    /// <param name="originalworkitemquery">Original Work Item Query Implementation</param>
    public WorkItemQueryImplWrapper( ISession session, IQueue queue, QueueQuerySettings options, IWorkItemQueryImpl originalworkitemquery )
    {
      Guard.DoNotVerify( session );
      Guard.DoNotVerify( queue );
      Guard.DoNotVerify( options );
      Guard.DoNotVerify( originalworkitemquery );
      // The original query is passed to the queue as an IWorkItemQuery, so whatever implementation
      // is supplied must also implement that interface or the cast throws.
      _workItemQuery = (IWorkItemQueryImpl)queue.CreateWorkItemQuery( session, options, (IWorkItemQuery)originalworkitemquery );
    }
    /// <summary>
    /// Every property and method of this wrapper delegates to this instance, so it must be set by
    /// each constructor and is never replaced afterwards.
    /// </summary>
    private readonly IWorkItemQueryImpl _workItemQuery;

    /// <summary>
    /// Construct a WorkItemQuery Wrapper from another
    /// </summary>
    /// <param name="other">The other wrapper work Item Query</param>
    public WorkItemQueryImplWrapper( WorkItemQueryImplWrapper other )
    {
      Guard.DoNotVerify( other );
      // The inner query is cloned so the copy can change sort, display and flags without touching
      // the source wrapper; IsPartOfCompoundQuery is not copied and starts false.
      _workItemQuery = (IWorkItemQueryImpl)other.WorkItemQuery.Clone();
    }

    /// <summary>
    /// Gets an instance of the work item query that was used to construct the wrapper.
    /// </summary>
    public IWorkItemQueryImpl WorkItemQuery
    {
      get
      {
        // This returns the live inner query, so changes made through it also show through the
        // wrapper.
        return _workItemQuery;
      }
    }

    /// <summary>
    /// Whether the wrapper is a part of a compound query.
    /// </summary>
    public bool IsPartOfCompoundQuery { get; set; }
    #region Public Implementation of the WorkItemQueryImpl
    /// <summary>
    /// Whether or not to respect security keywords.
    /// </summary>
    public bool RespectSecurityKeywords
    {
      get
      {
        return WorkItemQuery.RespectSecurityKeywords;
      }

      set
      {
        WorkItemQuery.RespectSecurityKeywords = value;
      }
    }
    /// <summary>
    /// Whether to respect work item auto-feed assignments
    /// </summary>
    public bool RespectAutoFeed
    {
      get
      {
        return WorkItemQuery.RespectAutoFeed;
      }
    }

    /// <summary>
    /// Gets or sets a value that enforces the permissions of the user and checks each queue that the user is a part of a primary assignee of.
    /// </summary>
    /// <remarks>The resulting query must be distinct when setting this to true.</remarks>
    public bool EnforceUserGroupSecurity
    {
      get { return WorkItemQuery.EnforceUserGroupSecurity; }
      // Per the remarks, setting this to true requires the generated query to be distinct;
      // ForceDistinctResults is the flag that controls that.
      set { WorkItemQuery.EnforceUserGroupSecurity = value; }
    }

    /// <summary>
    /// Force distinct results
    /// </summary>
    public bool ForceDistinctResults
    {
      get
      {
        return WorkItemQuery.ForceDistinctResults;
      }

      set
      {
        WorkItemQuery.ForceDistinctResults = value;
      }
    }
    /// <summary>
    /// Whether to use Sort Information
    /// </summary>
    public bool AllowSort
    {
      get
      {
        return WorkItemQuery.AllowSort;
      }

      set
      {
        WorkItemQuery.AllowSort = value;
      }
    }
    /// <summary>
    /// Whether to allow default sort order or not
    /// </summary>
    public bool AllowDefaultSort
    {
      get
      {
        return WorkItemQuery.AllowDefaultSort;
      }

      set
      {
        WorkItemQuery.AllowDefaultSort = value;
      }
    }

    /// <summary>
    /// Gets the query strategy that this query will use.
    /// </summary>
    public IQueueQueryStrategy Strategy
    {
      get
      {
        return WorkItemQuery.Strategy;
      }
    }

    /// <summary>
    /// Add an additional work item document type id
    /// </summary>
    /// <param name="id">Document type ID</param>
    public void AddWorkItemTypeID( long id )
    {
      Guard.DoNotVerify( id );
      WorkItemQuery.AddWorkItemTypeID( id );
    }
    /// <summary>
    /// Add a unique work item id
    /// </summary>
    /// <param name="contentid">Work item id</param>
    /// <param name="contentclassid">Document Class ID</param>
    public void AddUniqueWorkItemID( long contentid, long contentclassid )
    {
      Guard.DoNotVerify( contentid );
      Guard.DoNotVerify( contentclassid );
      WorkItemQuery.AddUniqueWorkItemID( contentid, contentclassid );
    }

    /// <summary>
    /// Execute the query
    /// </summary>
    /// <returns>Work Item Query Results</returns>
    public IWorkItemResultsImpl Execute()
    {
      return WorkItemQuery.Execute();
    }

    /// <summary>
    /// Execute a compiled operation
    /// </summary>
    /// <param name="cop">Compiled Operation</param>
    /// <returns>Work Item Query Results</returns>
    public IWorkItemResultsImpl Execute( Meldanix.Data.Legacy.CompiledOperation cop )
    {
      Guard.DoNotVerify( cop );
      return WorkItemQuery.Execute( cop );
    }

    /// <summary>
    /// Execute the count
    /// </summary>
    /// <returns>Number of Work Items</returns>
    public long ExecuteCount()
    {
      return WorkItemQuery.ExecuteCount();
    }

    /// <summary>
    /// Generate a query
    /// </summary>
    /// <param name="querybuilder">String Builder to build the query</param>
    /// <returns>List of parameters needed for this query</returns>
    public List<ParameterInfo> GenerateQuery( StringBuilder querybuilder )
    {
      Guard.DoNotVerify( querybuilder );
      return WorkItemQuery.GenerateQuery( querybuilder );
    }

    /// <summary>
    /// Generate SQL
    /// </summary>
    /// <param name="count">If the SQL should generate a work item count only</param>
    /// <returns>The compiled SQL query</returns>
    public Meldanix.Data.Legacy.CompiledOperation GenerateSQL( bool count )
    {
      return WorkItemQuery.GenerateSQL( count );
    }
    #endregion
    #region Implementation of ISortableQuery
    /// <summary>
    /// Adds an item to the ISortableQuery's list of items to display.
    /// </summary>
    /// <param name="attribute">The DisplayItemAttribute to add to the list.</param>
    /// <returns>true if the item is added, false if the attribute is already being displayed.</returns>
    public bool AddDisplayAttribute( DisplayItemAttribute attribute )
    {
      // All ISortableQuery members cast the inner query, so a queue whose query does not implement
      // ISortableQuery throws InvalidCastException on the first sort or display call.
      return ( (ISortableQuery)WorkItemQuery ).AddDisplayAttribute( attribute );
    }
    /// <summary>
    /// Adds an item to the ISortableQuery's list of items to display.
    /// </summary>
    /// <param name="item">The QueryDisplayItem to add to the list.</param>
    /// <returns>true if the item is added, false if the item is already being displayed, or already has a sort element.</returns>
    public bool AddDisplayItem( QueryDisplayItem item )
    {
      Guard.DoNotVerify( item );
      return ( (ISortableQuery)WorkItemQuery ).AddDisplayItem( item );
    }
    /// <summary>
    /// Adds an item to the ISortableQuery's list of items to display.
    /// </summary>
    /// <param name="keyType">The KeywordType to add to the list.</param>
    /// <returns>true if the item is added, false if the attribute is already being displayed.</returns>
    public bool AddDisplayKeywordType( KeywordType keyType )
    {
      Guard.DoNotVerify( keyType );
      return ( (ISortableQuery)WorkItemQuery ).AddDisplayKeywordType( keyType );
    }
    /// <summary>
    /// Adds an item to the ISortableQuery's list of items to display.
    /// </summary>
    /// <param name="name">The name of the KeywordType to add to the list.</param>
    /// <returns>true if the item is added, false if the attribute is already being displayed.</returns>
    public bool AddDisplayKeywordType( string name )
    {
      Guard.DoNotVerify( name );
      return ( (ISortableQuery)WorkItemQuery ).AddDisplayKeywordType( name );
    }
    /// <summary>
    /// Adds an item to the ISortableQuery's list of items to display.
    /// </summary>
    /// <param name="id">The ID of the KeywordType to add to the list.</param>
    /// <returns>true if the item is added, false if the attribute is already being displayed.</returns>
    public bool AddDisplayKeywordType( long id )
    {
      Guard.DoNotVerify( id );
      return ( (ISortableQuery)WorkItemQuery ).AddDisplayKeywordType( id );
    }
    /// <summary>
    /// Add a sort attribute to the ISortableQuery
    /// </summary>
    /// <param name="attribute">The attribute to sort by.</param>
    /// <returns>Whether the method was able to add the attribute in the sort list.</returns>
    public bool AddSortAttribute( DisplayItemAttribute attribute )
    {
      return ( (ISortableQuery)WorkItemQuery ).AddSortAttribute( attribute );
    }
    /// <summary>
    /// Add a sort attribute to the ISortableQuery
    /// </summary>
    /// <param name="attribute">The attribute to sort by.</param>
    /// <param name="order">The direction to sort the results by.</param>
    /// <returns>Whether the method was able to add the attribute in the sort list.</returns>
    public bool AddSortAttribute( DisplayItemAttribute attribute, DisplayItemOrder order )
    {
      return ( (ISortableQuery)WorkItemQuery ).AddSortAttribute( attribute, order );
    }
    /// <summary>
    /// Add a sort attribute to the ISortableQuery
    /// </summary>
    /// <param name="keyType">The KeywordType to sort on.</param>
    /// <returns>Whether the method was able to add the attribute in the sort list.</returns>
    public bool AddSortKeywordType( KeywordType keyType )
    {
      Guard.DoNotVerify( keyType );
      return ( (ISortableQuery)WorkItemQuery ).AddSortKeywordType( keyType );
    }
    /// <summary>
    /// Add a sort attribute to the ISortableQuery
    /// </summary>
    /// <param name="keyType">The keytype to sort on.</param>
    /// <param name="order">The direction to sort the results by.</param>
    /// <returns>Whether the method was able to add the attribute in the sort list.</returns>
    public bool AddSortKeywordType( KeywordType keyType, DisplayItemOrder order )
    {
      Guard.DoNotVerify( keyType );
      return ( (ISortableQuery)WorkItemQuery ).AddSortKeywordType( keyType, order );
    }
    /// <summary>
    /// Add a sort attribute to the ISortableQuery
    /// </summary>
    /// <param name="name">The name of the keytype to sort on.</param>
    /// <param name="order">The direction to sort the results by.</param>
    /// <returns>Whether the method was able to add the attribute in the sort list.</returns>
    public bool AddSortKeywordType( string name, DisplayItemOrder order )
    {
      Guard.DoNotVerify( name );
      return ( (ISortableQuery)WorkItemQuery ).AddSortKeywordType( name, order );
    }
    /// <summary>
    /// Add a sort attribute to the ISortableQuery
    /// </summary>
    /// <param name="name">The name of the keytype to sort on.</param>
    /// <returns>Whether the method was able to add the attribute in the sort list.</returns>
    public bool AddSortKeywordType( string name )
    {
      Guard.DoNotVerify( name );
      return ( (ISortableQuery)WorkItemQuery ).AddSortKeywordType( name );
    }
    /// <summary>
    /// Add a sort attribute to the ISortableQuery
    /// </summary>
    /// <param name="id">The id of the keytype to sort on.</param>
    /// <param name="order">The direction to sort the results by.</param>
    /// <returns>Whether the method was able to add the attribute in the sort list.</returns>
    public bool AddSortKeywordType( long id, DisplayItemOrder order )
    {
      Guard.DoNotVerify( id );
      return ( (ISortableQuery)WorkItemQuery ).AddSortKeywordType( id, order );
    }
    /// <summary>
    /// Add a sort attribute to the ISortableQuery
    /// </summary>
    /// <param name="id">The id of the keytype to sort on.</param>
    /// <returns>Whether the method was able to add the attribute in the sort list.</returns>
    public bool AddSortKeywordType( long id )
    {
      Guard.DoNotVerify( id );
      return ( (ISortableQuery)WorkItemQuery ).AddSortKeywordType( id );
    }
    /// <summary>
    /// Clear Display Elements
    /// </summary>
    public void ClearDisplay()
    {
      ( (ISortableQuery)WorkItemQuery ).ClearDisplay();
    }
    /// <summary>
    /// Clear Sort Elements
    /// </summary>
    public void ClearSort()
    {
      ( (ISortableQuery)WorkItemQuery ).ClearSort();
    }
    /// <summary>
    /// Clear all elements
    /// </summary>
    public void ClearSortAndDisplay()
    {
      ( (ISortableQuery)WorkItemQuery ).ClearSortAndDisplay();
    }
    /// <summary>
    /// Gets the list of display Items and their properties.
    /// </summary>
    public List<QueryDisplayItem> DisplayItems
    {
      get
      {
        return ( (ISortableQuery)WorkItemQuery ).DisplayItems;
      }
    }
    #endregion
    /// <summary>
    /// Clones the work item query.
    /// </summary>
    public object Clone()
    {
      // Cloning goes through the copy constructor, so the clone holds its own cloned inner query
      // rather than sharing this one.
      return new WorkItemQueryImplWrapper( this );
    }

    /// <summary>
    /// Indicates whether we will add our query to history.
    /// </summary>
    public bool AddToHistory
    {
      get {
        return WorkItemQuery.AddToHistory;
      }

      set
      {
        WorkItemQuery.AddToHistory = value;
      }
    }

    /// <summary>
    /// Returns true if the GenerateQuery method is supported, false otherwise.
    /// </summary>
    public bool SupportsGenerateQueryMethod
    {
      get
      {
        return WorkItemQuery.SupportsGenerateQueryMethod;
      }
    }
  }
}
