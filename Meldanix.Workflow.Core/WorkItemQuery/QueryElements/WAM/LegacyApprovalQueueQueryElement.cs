/*
 * Binds the approval queue element to the legacy workflow main table. The join matches the main
 * table's item ID column to the approver status contentnum, and both that join text and the table
 * info come from LegacyWorkflowTablesQueryMeta.
 */
using Meldanix.Core;
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.TableInfo;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements.WAM
{
	internal class LegacyApprovalQueueQueryElement : ApprovalQueueQueryElementBase
	{
		/// <summary>
		/// Expands to "JOIN dranerel.workitemapproverstatus1 wias ON (&lt;alias&gt;.&lt;item id&gt; =
		/// wias.contentnum) "; GetFromClause prefixes INNER or LEFT OUTER.
		/// </summary>
		private static readonly string _legacyFromClause = string.Concat("JOIN dranerel.workitemapproverstatus1 wias ON (", LegacyWorkflowTablesQueryMeta.MainTableInfo.TableAlias, ".", LegacyWorkflowTablesQueryMeta.MainTableInfo.ItemIdColumnName, " = wias.contentnum) ");

		protected override WorkflowMainTableInfo MainTableInfo => LegacyWorkflowTablesQueryMeta.MainTableInfo;

		protected override string FromClause => _legacyFromClause;

		public LegacyApprovalQueueQueryElement(ISession session, IQueueQueryStrategy strategy)
			: base(session, strategy)
		{
			// The base constructor has already checked both arguments for null and validated the
			// list type.
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(strategy);
		}

		public override object Clone()
		{
			// Shallow copy as in the base; the cast only narrows the static type.
			return MemberwiseClone() as LegacyApprovalQueueQueryElement;
		}
	}
}
