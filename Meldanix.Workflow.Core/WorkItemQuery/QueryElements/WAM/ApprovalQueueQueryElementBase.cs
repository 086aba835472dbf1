/*
 * Adds the approver-status table to a generated work item query for the approval queue list types.
 * The constructor refuses list types that don't fit an approval queue. After that, the queue query
 * strategy's settings steer every clause: whether the four status columns are selected, whether
 * the join is inner or left outer, and which filters go into the where clause. Subclasses supply
 * only the join text and the main table info. Equality and hashing rest on the strategy and a few
 * of its settings.
 */
using System;
using System.Text;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WorkItemMeta;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.TableInfo;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements.WAM
{
	public abstract class ApprovalQueueQueryElementBase : CustomQueryElementBase, IEquatable<ApprovalQueueQueryElementBase>
	{
		private const string _tableName = "dranerel.workitemapproverstatus";

		private const string _tableAlias = "wias";

		/// <summary>
		/// These two arrays run in parallel. The column at an index is selected under the alias at
		/// the same index, so both must keep the same length and order.
		/// </summary>
		private static readonly string[] _selectColumns = new string[4]
		{
			"usernum",
			"tracknum",
			"approvallevelnum",
			"approvalstatus"
		};

		private static readonly string[] _selectAliasColumns = new string[4]
		{
			"wiasuserid",
			"wiastrackid",
			"wiaslevelid",
			"wiasstatus"
		};

		private readonly IWorkItemMetaService _workItemMetaService;

		private readonly ISession _session;

		private readonly IQueueQueryStrategy _queueQueryStrategy;

		protected abstract WorkflowMainTableInfo MainTableInfo
		{
			get;
		}

		protected abstract string FromClause
		{
			get;
		}

		/// <summary>
		/// Looked up anew on each access from the session's data source and the strategy's work
		/// item type and class ID; nothing is cached here.
		/// </summary>
		protected WorkItemTypeTableInfo WorkItemContentTableInfo => _workItemMetaService.GetWorkItemTypeTableInfo(_session.DataSourceName, _queueQueryStrategy.WorkItemType, _queueQueryStrategy.ClassID);

		public override string Alias => _tableAlias;

		public override string TableName => _tableName;

		public override bool JoinToPrimary => true;

		/// <summary>
		/// Zero when assignments are not retrieved, otherwise 4. Four is the length of both column
		/// arrays and so the count of valid indexes for the select and group-by columns.
		/// </summary>
		public override long SelectColumnCount
		{
			get
			{
				if (!_queueQueryStrategy.Settings.RetrieveAssignments)
				{
					return 0L;
				}
				return _selectColumns.Length;
			}
		}

		public ApprovalQueueQueryElementBase(ISession session, IQueueQueryStrategy strategy)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(strategy, "strategy");
			_workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
			// Three list types are refused. For example, WorkItemInWorkflow throws
			// ArgumentException with the message "WorkItemInWorkflow items view invalid for
			// approval queue". Any other list type is accepted, including ones the where clause
			// does not filter on.
			switch (strategy.Settings.ListType)
			{
			case QueueQueryListType.WorkItemInWorkflow:
			case QueueQueryListType.CurrentUserQueues:
			case QueueQueryListType.ArchiveAvailable:
				throw new ArgumentException(string.Format("{0} items view invalid for approval queue", strategy.Settings.ListType));
			}
			_session = session;
			_queueQueryStrategy = strategy;
		}

		public override object Clone()
		{
			// MemberwiseClone makes a shallow copy, so the clone shares the session, strategy and
			// meta service with the original.
			return MemberwiseClone() as ApprovalQueueQueryElementBase;
		}

		public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
		{
			Guard.DoNotVerify(queryState);
			Guard.DoNotVerify(desc);
			Guard.DoNotVerify(index);
			// Writes "<alias>.<column> as <alias column>"; index 2 gives "wias.approvallevelnum as
			// wiaslevelid".
			return GetSelectOrGroupByClause(queryState, desc, index, includeAlias: true);
		}

		public override bool GetGroupByClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
		{
			Guard.DoNotVerify(queryState);
			Guard.DoNotVerify(desc);
			Guard.DoNotVerify(index);
			// Group-by needs the bare column, so the alias is left off: index 2 gives
			// "wias.approvallevelnum".
			return GetSelectOrGroupByClause(queryState, desc, index, includeAlias: false);
		}

		public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
			Guard.DoNotVerify(queryState);
			Guard.DoNotVerify(desc);
			queryState.CheckTableAlias(Alias);
			// AllAssigned uses a left outer join, so main-table rows with no approver-status row
			// still come back. Every other accepted list type keeps only the rows that join.
			bool isOuter = false;
			if (_queueQueryStrategy.Settings.ListType == QueueQueryListType.AllAssigned)
			{
				isOuter = true;
			}
			// The join keyword goes first, and FromClause supplies the text from JOIN onward.
			StringBuilder sb = new StringBuilder(isOuter ? "LEFT OUTER " : "INNER ");
			sb.Append(FromClause);
			queryState.Builder.Append(sb);
			return true;
		}

		public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
			Guard.DoNotVerify(queryState);
			Guard.DoNotVerify(desc);
			bool wrote = false;
			switch (_queueQueryStrategy.Settings.ListType)
			{
			case QueueQueryListType.ApprovalQueue:
			case QueueQueryListType.ApprovalQueueForDisplay:
			{
				// Parameters are added in the order of the ? placeholders: process ID, then user
				// ID, then the optional status. With process 7, assignee 42 and status type 0, the
				// text is "( wias.approvalprocnum = ? AND wias.usernum = ? )" with parameters 7
				// and 42.
				queryState.Builder.Append("( wias.approvalprocnum = ? AND wias.usernum = ? ");
				queryState.AddParameter(DataType.Integer, _queueQueryStrategy.Settings.ApprovalSettings.ApprovalProcessID);
				// The display variant filters on the session's own user instead of the configured
				// assignee.
				long assigneeId = ((_queueQueryStrategy.Settings.ListType != QueueQueryListType.ApprovalQueueForDisplay) ? _queueQueryStrategy.Settings.AssigneeID : _session.User.ID);
				queryState.AddParameter(DataType.Integer, assigneeId);
				// A status type of 0 adds no status filter, so rows of every approval status
				// match.
				if (_queueQueryStrategy.Settings.ApprovalSettings.ApprovalStatusType != 0)
				{
					queryState.Builder.Append("AND wias.approvalstatus = ? ");
					queryState.AddParameter(DataType.Integer, (long)_queueQueryStrategy.Settings.ApprovalSettings.ApprovalStatusType);
				}
				queryState.Builder.Append(")");
				wrote = true;
				break;
			}
			case QueueQueryListType.WorkItemInWorkflow:
				break;
			}
			// List types other than the two approval queues, such as AllAssigned, write nothing
			// and return false.
			return wrote;
		}

		public override int GetHashCode()
		{
			// Mixes the strategy hash, the list type and the assignee ID using factors 29 and 841.
			// Equals also compares the process ID, so elements that differ only in process share a
			// hash but compare unequal.
			return _queueQueryStrategy.GetHashCode() ^ (_queueQueryStrategy.Settings.ListType.GetHashCode() * 29) ^ (_queueQueryStrategy.Settings.AssigneeID.GetHashCode() * 29 * 29);
		}

		public override bool Equals(object obj)
		{
            Guard.DoNotVerify(obj);
            return Equals<ApprovalQueueQueryElementBase>(obj, this);
		}

		private bool GetSelectOrGroupByClause(QueryGeneratorState queryState, QueryClauseDescription desc, long index, bool includeAlias)
		{
			Guard.DoNotVerify(queryState);
			Guard.DoNotVerify(desc);
			Guard.DoNotVerify(index);
			// The index is narrowed to int and used in both arrays, so it must lie from 0 to 3.
			int indx = OnBaseUtility.ConvertToInt32(index);
			if (_queueQueryStrategy.Settings.RetrieveAssignments)
			{
				queryState.Builder.AppendFormat("{0}.{1}", Alias, _selectColumns[indx]);
			}
			if (includeAlias)
			{
				queryState.Builder.AppendFormat(" as {0}", _selectAliasColumns[indx]);
			}
			return true;
		}

		public bool Equals(ApprovalQueueQueryElementBase other)
		{
			Guard.DoNotVerify(other);
			// Reads the other element's fields directly, so the argument must not be null. The
			// result is true only when the strategies are equal and the list type, assignee ID and
			// approval process ID all match.
			if (_queueQueryStrategy.Equals(other._queueQueryStrategy) && _queueQueryStrategy.Settings.ListType == other._queueQueryStrategy.Settings.ListType && _queueQueryStrategy.Settings.AssigneeID == other._queueQueryStrategy.Settings.AssigneeID && _queueQueryStrategy.Settings.ApprovalSettings.ApprovalProcessID == other._queueQueryStrategy.Settings.ApprovalSettings.ApprovalProcessID)
			{
				return true;
			}
			return false;
		}
	}
}
