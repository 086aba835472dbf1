using System.Collections.Generic;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.TableInfo;
using ISession = Meldanix.ISession;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements
{
  /// <summary>
  /// The standard queue query element in QueryClientStyle.Legacy mode.
  /// </summary>
  internal class LegacyStandardQueueQueryElement:StandardQueueQueryElementBase
  {
    /// <summary>
    /// Built once per process from the legacy table metadata, for example "tablename alias", and
    /// shared by every instance.
    /// </summary>
    private static readonly string _basicFromClause = WorkflowTablesQuery.LegacyWorkflowTablesQueryMeta.MainTableInfo.TableName + " " + WorkflowTablesQuery.LegacyWorkflowTablesQueryMeta.MainTableInfo.TableAlias;
    /// <summary>
    /// Restricts to status 0 rows and ends with the queue id column and a trailing space, so the
    /// base class must append the queue comparison straight after it.
    /// </summary>
    private static readonly string _basicWhereClause =
      string.Format("{0}.status = 0 AND {0}.{1} ", WorkflowTablesQuery.LegacyWorkflowTablesQueryMeta.MainTableInfo.TableAlias, WorkflowTablesQuery.LegacyWorkflowTablesQueryMeta.MainTableInfo.QueueIdColumnName);

    /// <summary>
    /// Creates a QueueQueryElement.
    /// </summary>
    /// <param name="session">The session we are building the query for.</param>
    /// <param name="strategy">The strategy of the queuequery.</param>
    public LegacyStandardQueueQueryElement( ISession session, IQueueQueryStrategy strategy )
      : base( session, strategy )
    {
      Guard.DoNotVerify( session );
      Guard.DoNotVerify( strategy );
    }

    /// <summary>
    /// The primary table of the queue query.
    /// </summary>
    protected override WorkflowMainTableInfo MainTableInfo
    {
      get
      {
        return WorkflowTablesQuery.LegacyWorkflowTablesQueryMeta.MainTableInfo;
      }
    }
    /// <summary>
    /// A basic from clause for the query
    /// </summary>
    protected override string BasicFromClause
    {
      get { return _basicFromClause; }
    }
    /// <summary>
    /// A basic where clause for the query
    /// </summary>
    protected override string BasicWhereClause
    {
      get { return _basicWhereClause; }
    }
    /// <summary>
    /// A list of Display attributes that will always be selected.
    /// </summary>
    protected override List<KeyValuePair<DisplayItemAttribute, string>> WorkflowTablesSelectColumns
    {
      get { return WorkflowTablesQuery.LegacyWorkflowTablesQueryMeta.WorkflowDisplayColumns; }
    }
    /// <summary>
    /// Clone this object
    /// </summary>
    public override object Clone()
    {
      // A shallow copy is enough because the static clauses and metadata are shared and immutable.
      return MemberwiseClone() as LegacyStandardQueueQueryElement;
    }
  }
}
