/*
 * Supplies the Unity workflow main table to the work-item-in-workflow query element. Its
 * constructors forward every argument to the base. It overrides the table info and three SQL
 * fragments, each built once from UnityWorkflowTablesQueryMeta.MainTableInfo.
 */
using System.Collections.Generic;

using Meldanix.Core;
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemQuery.TableInfo;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements.WorkItemInWorkflow
{
	internal class UnityWorkItemInWorkflowQueryElement : WorkItemInWorkflowQueryElementBase
	{
		#region Constructors

		public UnityWorkItemInWorkflowQueryElement(Session session, WorkItemType contenttype, long contentclassid) : base(session, contenttype, contentclassid)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(contentclassid);
		}

		/// <summary>
		/// The filter IDs and the filterbyqueues flag go to the base unchanged; this class keeps no
		/// copy of its own.
		/// </summary>
		public UnityWorkItemInWorkflowQueryElement(Session session, WorkItemType contenttype, long contentclassid, List<long> filterids, bool filterbyqueues)
			: base(session, contenttype, contentclassid, filterids, filterbyqueues)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(contentclassid);
			Guard.DoNotVerify(filterids);
		}

		#endregion Constructors

		#region WorkItemInWorkflowQueryElementBase

		/// <summary>
		/// Gives "&lt;table&gt; &lt;alias&gt;" for the from clause, with no join keyword.
		/// </summary>
		private static readonly string _basicFromClause = string.Format("{0} {1}", UnityWorkflowTablesQueryMeta.MainTableInfo.TableName, UnityWorkflowTablesQueryMeta.MainTableInfo.TableAlias);
		/// <summary>
		/// Both where fragments take the form "AND &lt;alias&gt;.&lt;column&gt; " and stop after
		/// the column and a trailing space, with no operator or value. The lifecycle one names the
		/// lifecycle ID column, and the queue one the queue ID column.
		/// </summary>
		private static readonly string _basicLifecycleWhereClause = string.Format("AND {0}.{1} ", UnityWorkflowTablesQueryMeta.MainTableInfo.TableAlias, UnityWorkflowTablesQueryMeta.MainTableInfo.LifecycleIdColumnName);
		private static readonly string _basicQueueWhereClause = string.Format("AND {0}.{1} ", UnityWorkflowTablesQueryMeta.MainTableInfo.TableAlias, UnityWorkflowTablesQueryMeta.MainTableInfo.QueueIdColumnName);

		protected override WorkflowMainTableInfo MainTableInfo => UnityWorkflowTablesQueryMeta.MainTableInfo;

		protected override string BasicFromClause => _basicFromClause;

		protected override string BasicQueueWhereClause => _basicQueueWhereClause;

		protected override string BasicLifecycleWhereClause => _basicLifecycleWhereClause;

		/// <summary>
		/// The base clone gives the copy a FilterIDs list of its own.
		/// </summary>
		public override object Clone()
		{
			// If the base clone returned another type, the as cast would yield null instead of
			// throwing.
			return base.Clone() as UnityWorkItemInWorkflowQueryElement;
		}

		#endregion WorkItemInWorkflowQueryElementBase
	}
}
