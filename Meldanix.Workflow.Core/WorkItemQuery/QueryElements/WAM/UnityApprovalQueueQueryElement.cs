/*
 * Binds the approval queue element to the Unity workflow main table and picks its join when the
 * query is built. Two join texts are prepared once from UnityWorkflowTablesQueryMeta, and
 * FromClause chooses between them by whether the work item type's item IDs are unique.
 */
using Meldanix.Core;
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.TableInfo;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements.WAM
{
	internal class UnityApprovalQueueQueryElement : ApprovalQueueQueryElementBase
	{
		private static readonly string _fromClauseByUniqueContentNum = string.Format("JOIN dranerel.workitemapproverstatus1 wias ON ({0}.{1} = wias.contentnum) ",
			UnityWorkflowTablesQueryMeta.MainTableInfo.TableAlias, UnityWorkflowTablesQueryMeta.MainTableInfo.ItemIdColumnName);

		/// <summary>
		/// When item IDs are not unique, contentnum alone could match approver rows of a different
		/// item that has the same number. The main table's item type ID column must therefore also
		/// equal contentclassnum.
		/// </summary>
		private static readonly string _fromClauseByContentNumAndClass = string.Format("JOIN dranerel.workitemapproverstatus1 wias ON ({0}.{1} = wias.contentnum AND {0}.{2} = wias.contentclassnum ) ",
			UnityWorkflowTablesQueryMeta.MainTableInfo.TableAlias,
			UnityWorkflowTablesQueryMeta.MainTableInfo.ItemIdColumnName,
			UnityWorkflowTablesQueryMeta.MainTableInfo.ItemTypeIdColumnName);

		protected override WorkflowMainTableInfo MainTableInfo => UnityWorkflowTablesQueryMeta.MainTableInfo;

		protected override string FromClause
		{
			get
			{
				// Each read queries the meta service through WorkItemContentTableInfo.
				if (!WorkItemContentTableInfo.ItemIdIsUnique)
				{
					return _fromClauseByContentNumAndClass;
				}
				return _fromClauseByUniqueContentNum;
			}
		}

		public UnityApprovalQueueQueryElement(ISession session, IQueueQueryStrategy strategy)
			: base(session, strategy)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(strategy);
		}

		public override object Clone()
		{
			return MemberwiseClone() as UnityApprovalQueueQueryElement;
		}
	}
}
