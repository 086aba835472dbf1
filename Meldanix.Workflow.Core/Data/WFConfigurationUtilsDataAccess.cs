using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Unity;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Select = Meldanix.Data.DynamicQuery.Select;

namespace Meldanix.Workflow.Core.Data
{
	using static Meldanix.Workflow.Shared.FlagUtility;
	/// <summary>
	/// This class is used to access the database to acquire information about Workflow configuration (e.g. queues, lifecycles, and users) or do validation checks to ensure that user doesn't do something illegal (e.g. delete a queue that has items in the queue)
	/// </summary>
	internal class WFConfigurationUtilsDataAccess : DataAccessBase
	{
		#region constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public WFConfigurationUtilsDataAccess()
		{
		}

		#endregion constructors

		#region notification

		private static readonly IQuery _getNotificationByIdQuery = Meldanix.Data.StaticQuery.Select
			.From<notificationlist>()
			.Where.Column(notificationlist.Columns.NOTILISTNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Returns true when at least one notificationlist row has this NOTILISTNUM.
		/// </summary>
		internal bool DoesNotificationExist(string dataSourceName, long notiID)
		{
			Guard.DoNotVerify(notiID);
			DatabaseContext context = NewDatabaseContext(dataSourceName);
			var result = context.Execute(_getNotificationByIdQuery, notiID);
			return result.HasItems();
		}

		#endregion notification

		private static readonly IQuery _getLifeCycleByIdQuery = Meldanix.Data.StaticQuery.Select
			.From<lifecycle>()
			.Where.Column(lifecycle.Columns.LCNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Returns true when at least one lifecycle row has this LCNUM.
		/// </summary>
		internal bool DoesLifeCycleExist(string dataSourceName, long lifeCycleID)
		{
			Guard.DoNotVerify(lifeCycleID);
			DatabaseContext context = NewDatabaseContext(dataSourceName);
			var result = context.Execute(_getLifeCycleByIdQuery, lifeCycleID);
			return result.HasItems();
		}

		#region integreity checks

		/// <summary>
		/// Checks whether a lifecycle is in use by any item or on any worktype
		/// </summary>
		/// <remarks>If either of these return true, should mean that the lifecycle should not be deleted</remarks>
		/// <param name="dataSourceName">What data source we will be checking the lifecycle against</param>
		/// <param name="lifeCycleID">The ID of the lifecycle you are wanting to check</param>
		internal bool IsLifeCycleInUse(string dataSourceName, long lifeCycleID)
		{
			// Stops at the first table that references the lifecycle, in the order itemlc,
			// workitemlc, workitemlcunavail. Any one match is enough to block deletion.
			Guard.DoNotVerify(lifeCycleID);
			DatabaseContext context = NewDatabaseContext(dataSourceName);

			// check itemlc
			if (context.Execute(_getAllItemlcInLcQuery, lifeCycleID).HasItems())
			{
				return true;
			}

			// check workitemlc
			if (context.Execute(_getAllworktemlcInLcQuery, lifeCycleID).HasItems())
			{
				return true;
			}

			// check workitemlcunavail
			if (context.Execute(_getAllworktemlcUnavailInLcQuery, lifeCycleID).HasItems())
			{
				return true;
			}

			return false;
		}

		private static readonly IQuery _getAllItemlcInLcQuery = Meldanix.Data.StaticQuery.Select
			.From<itemlc>()
			.Where.Column(itemlc.Columns.LCNUM).Equals.Value
			.EndQuery;

		private static readonly IQuery _getAllworktemlcInLcQuery = Meldanix.Data.StaticQuery.Select
			.From<workitemlc>()
			.Where.Column(workitemlc.Columns.LCNUM).Equals.Value
			.EndQuery;

		private static readonly IQuery _getAllworktemlcUnavailInLcQuery = Meldanix.Data.StaticQuery.Select
			.From<workitemlcunavail>()
			.Where.Column(workitemlcunavail.Columns.LCNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Checks whether a queue is in use by any item or on any worktype
		/// </summary>
		/// <remarks>If either of these return true, should mean that the queue should not be deleted</remarks>
		/// <param name="dataSourceName">What data source we will be checking the queue against</param>
		/// <param name="queueID">The ID of the queue you are wanting to check</param>
		internal bool IsQueueInUse(string dataSourceName, long queueID)
		{
			// Queues are matched on each table's STATENUM column. In this schema a queue ID is a
			// state number.
			Guard.DoNotVerify(queueID);
			DatabaseContext context = NewDatabaseContext(dataSourceName);

			// check itemlc
			if (context.Execute(_getAllItemlcInQueueQuery, queueID).HasItems())
			{
				return true;
			}

			// check workitemlc
			if (context.Execute(_getAllworktemlcInQueueQuery, queueID).HasItems())
			{
				return true;
			}

			// check workitemlcunavail
			if (context.Execute(_getAllworktemlcUnavailInQueueQuery, queueID).HasItems())
			{
				return true;
			}

			return false;
		}

		private static readonly IQuery _getAllItemlcInQueueQuery = Meldanix.Data.StaticQuery.Select
			.From<itemlc>()
			.Where.Column(itemlc.Columns.STATENUM).Equals.Value
			.EndQuery;

		private static readonly IQuery _getAllworktemlcInQueueQuery = Meldanix.Data.StaticQuery.Select
			.From<workitemlc>()
			.Where.Column(workitemlc.Columns.STATENUM).Equals.Value
			.EndQuery;

		private static readonly IQuery _getAllworktemlcUnavailInQueueQuery = Meldanix.Data.StaticQuery.Select
			.From<workitemlcunavail>()
			.Where.Column(workitemlcunavail.Columns.STATENUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Checks whether a lifecycle has items owned
		/// </summary>
		/// <param name="lifeCycleID">The lifecycle to check items against</param>
		internal bool LifeCycleHasItemsOwned(string dataSourceName, long lifeCycleID)
		{
			Guard.DoNotVerify(lifeCycleID);
			DatabaseContext context = NewDatabaseContext(dataSourceName);
			var result = context.Execute(_getAllItemsOwnedInLcQuery, lifeCycleID);

			if (result.HasItems())
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// An OWNERNUM of 0 means the work item has no owner, so only owned items in the lifecycle
		/// match.
		/// </summary>
		private static readonly IQuery _getAllItemsOwnedInLcQuery = Meldanix.Data.StaticQuery.Select
			.From<workitemlc>()
			.Where.Column(workitemlc.Columns.LCNUM).Equals.Value
				.And.Column(workitemlc.Columns.OWNERNUM).NotEquals
				.ConstantValue(0)
			.EndQuery;



		#endregion integreity checks

		/// <summary>
		/// Maps each member ID to its count of work items in the queue, for load balancing. Generic
		/// queues count workitemlcxassignment rows, and document queues count itemlc or itemlcxuser
		/// rows.
		/// </summary>
		internal Dictionary<long, long> GetLbWorkCountAssignedToMember(string dataSourceName, long queueID, bool isGeneric,
			QueueTypeFlags queueTypeFlag, IList<long> memberIDs)
		{
			Guard.DoNotVerify(queueID);
			Guard.DoNotVerify(memberIDs);
			// An empty member list returns an empty dictionary before any database context is
			// created. This also avoids sending an empty IN list.
			if (memberIDs.Count == 0)
			{
				return new Dictionary<long, long>();
			}

			// By-date balancing does not use work counts. Every member maps to -1 and no query is
			// run.
			if (queueTypeFlag.IsFlagSet(QueueTypeFlags.QTF_Admin_Balanced_ByDate))
			{
				var results = new Dictionary<long, long>();
				results.AddRange(memberIDs.Select(v => new KeyValuePair<long, long>(v, -1)));
				return results;
			}

			if (!isGeneric)
			{
				return GetLBWorkCountAssignedToMemberDocument(dataSourceName, queueID, queueTypeFlag, memberIDs);
			}

			return GetLBWorkCountAssignedToMemberGeneric(dataSourceName, queueID, queueTypeFlag, memberIDs);
		}

		private Dictionary<long, long> GetLBWorkCountAssignedToMemberGeneric(string dataSourceName, long queueID,
			QueueTypeFlags queueTypeFlag, IList<long> memberIDs)
		{
			Guard.DoNotVerify(queueID);
			Guard.DoNotVerify(memberIDs);

			var workergroupassignments = new List<workitemlcxassignment>();
			var context = NewDatabaseContext(dataSourceName);
			DynamicQuery dq = new DynamicQuery();
			dq.Add(Select.From<workitemlcxassignment>().End);
			dq.Add(Where.Column(workitemlcxassignment.Columns.STATENUM).Equals.Value.End);
			dq.Add(Where.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM).In.Values.End);
			// A value of -1 means no assignment type filter was added. A real type code is always
			// 1, 2 or 3, so it never equals -1.
			const int ASSIGNMENTTYPE_PARAM_INDEX = -1; // There is not an index 0
			int assignmentType = ASSIGNMENTTYPE_PARAM_INDEX;
			QueueTypeFlags maskedFlag = WorkflowUtils.GetMaskedFlag((long)queueTypeFlag, QueueTypeFlags.QTF_Admin_Balanced_Mask);
			if (maskedFlag == QueueTypeFlags.QTF_Admin_Balanced_ByRole || maskedFlag == QueueTypeFlags.QTF_Admin_Balanced_ByGroup || maskedFlag == QueueTypeFlags.QTF_Admin_Balanced_ByUser)
			{
				// If we don't have the balance type we're looking for just throw them all in an pick them later.
				dq.Add(Where.Column(workitemlcxassignment.Columns.ASSIGNMENTTYPE).Equals.Value.End);
				// Assignment type codes: user is 1, group is 2, and role is 3. Role needs no test
				// of its own because the enclosing condition only lets user, group or role
				// through.
				assignmentType = maskedFlag.Equals(QueueTypeFlags.QTF_Admin_Balanced_ByUser) ? 1 : maskedFlag.Equals(QueueTypeFlags.QTF_Admin_Balanced_ByGroup) ? 2 : 3;
			}
			var processedQuery = dq.Compile();
			// If the dynamic query cannot be compiled, this returns an empty result and does not
			// throw.
			if (processedQuery == null)
			{
				return new Dictionary<long, long>();
			}

			// Necessary to break up memberID list as IN clause in sql statement will only accept 1000 entries
			const int databaseLimit = 512; // Oracle can't handle more than 1000. use 512 to match SQL
			// Splits memberIDs into batches of 512 by position, so each query's IN list holds at
			// most 512 IDs. For example, 1100 IDs run as batches of 512, 512 and 76.
			foreach (var inClauseList in memberIDs.Select((x, i) => new { Index = i, Value = x }).GroupBy(x => x.Index / databaseLimit).Select(x => x.Select(v => v.Value)))
			{           
				// When no balance type was matched, the query has no ASSIGNMENTTYPE filter and
				// takes only the queue ID and the IN list. Otherwise the assignment type is passed
				// as the third value, in the same order the Where clauses were added.
				var result = assignmentType != ASSIGNMENTTYPE_PARAM_INDEX ? context.Execute(processedQuery, queueID, new InClauseList(inClauseList), assignmentType)
					: context.Execute(processedQuery, queueID, new InClauseList(inClauseList));

				if (result != null)
				{
					workergroupassignments.AddRange(result.Select(i => i.GetDataObject<workitemlcxassignment>()));
				}
			}

			// Counts assignment rows per assignmentnum. Members with no rows are left out of the
			// dictionary, so callers have to treat a missing key as zero.
			var query = workergroupassignments
				.GroupBy(i => i.assignmentnum)
				.Select(i => new KeyValuePair<long, long>(i.Key, i.Count()))
				.ToDictionary(i => i.Key, i => i.Value);

			return query;
		}

		private Dictionary<long, long> GetLBWorkCountAssignedToMemberDocument(string dataSourceName, long queueID,
			QueueTypeFlags queueTypeFlag, IList<long> memberIDs)
		{
			Guard.DoNotVerify(queueID);
			Guard.DoNotVerify(memberIDs);

			var results = new Dictionary<long, long>();
			var context = NewDatabaseContext(dataSourceName);
			// With state workers, assignments come from itemlcxuser rows. Without them, they come
			// from the assignee columns on itemlc itself.
			var usesStateWorkers = queueTypeFlag.IsFlagSet(QueueTypeFlags.QTF_State_Workers_Use);
			DynamicQuery dynamicQuery = new DynamicQuery();

			// are we balancing with state workers?
			if (usesStateWorkers == false)
			{
				var documents = new List<itemlc>();
				dynamicQuery.Add(Select.From<itemlc>().End);
				dynamicQuery.Add(Where.Column(itemlc.Columns.STATENUM).Equals.Value.End);
				dynamicQuery.Add(Where.Column(itemlc.Columns.STATUS).NotEquals.Value.End);
				// Without state workers, any flag other than by-user is counted against
				// ASSIGNEDTOGROUP. That includes by-role.
				var balancedByUsers = queueTypeFlag.IsFlagSet(QueueTypeFlags.QTF_Admin_Balanced_ByUser);
				if (balancedByUsers)
				{
					dynamicQuery.Add(Where.Column(itemlc.Columns.ASSIGNEDTOUSER).In.Values.End);
				}
				else
				{
					dynamicQuery.Add(Where.Column(itemlc.Columns.ASSIGNEDTOGROUP).In.Values.End);
				}

				var processedQuery = dynamicQuery.Compile();

				// Necessary to break up memberID list as IN clause in sql statement will only accept 1000 entries
				const int databaseLimit = 512; // Oracle can't handle more than 1000. use 512 to match SQL
				foreach (var inClauseList in memberIDs.Select((x, i) => new { Index = i, Value = x }).GroupBy(x => x.Index / databaseLimit).Select(x => x.Select(v => v.Value)))
				{
					// Parameters bind in the order the Where clauses were added: queue, then the
					// STATUS value excluded by NotEquals, then the member batch. The value 16 is a
					// fixed STATUS code that is left out of the counts.
					var result = context.Execute(processedQuery, queueID, 16, new InClauseList(inClauseList));

					if (result != null)
					{
						documents.AddRange(result.Select(i => i.GetDataObject<itemlc>()));
					}
				}

				// Groups by the same column that was filtered in the IN clause, so every key is
				// one of the requested members. Members with no items are absent from the result,
				// not zero.
				results.AddRange(documents
					.GroupBy(i => balancedByUsers ? i.assignedtouser : i.assignedtogroup)
					.Select(i => new KeyValuePair<long, long>(i.Key, i.Count())));

			}
			else
			{
				dynamicQuery.Add(Select.From<itemlcxuser>().End);
				// Joins on both STATENUM and ITEMNUM so each itemlcxuser row matches only its
				// item's lifecycle row in the same queue. The STATUS filter on itemlc can then
				// apply to worker rows.
				dynamicQuery.Add(InnerJoin
					.With<itemlc>().On
					.Column(itemlc.Columns.STATENUM)
					.Equals.Column(itemlcxuser.Columns.STATENUM)
					.And.Column(itemlc.Columns.ITEMNUM).Equals.Column(itemlcxuser.Columns.ITEMNUM).End);
				dynamicQuery.Add(Where.Column(itemlc.Columns.STATENUM).Equals.Value.End);
				dynamicQuery.Add(Where.Column(itemlc.Columns.STATUS).NotEquals.Value.End);

				var maskedFlag = WorkflowUtils.GetMaskedFlag((long)queueTypeFlag, QueueTypeFlags.QTF_Admin_Balanced_Mask);
				// If the masked flag is not user, group or role, no member filter is added. The
				// batch is still passed as a parameter, and no counts are produced for it later.
				if (maskedFlag == QueueTypeFlags.QTF_Admin_Balanced_ByUser)
				{
					dynamicQuery.Add(Where.Column(itemlcxuser.Columns.USERNUM).In.Values.End);
				}
				else if (maskedFlag == QueueTypeFlags.QTF_Admin_Balanced_ByGroup)
				{
					dynamicQuery.Add(Where.Column(itemlcxuser.Columns.USERGROUPNUM).In.Values.End);
				}
				else if (maskedFlag == QueueTypeFlags.QTF_Admin_Balanced_ByRole)
				{
					dynamicQuery.Add(Where.Column(itemlcxuser.Columns.ROLENUM).In.Values.End);
				}

				var workers = new List<itemlcxuser>();

				// Necessary to break up memberID list as IN clause in sql statement will only accept 1000 entries
				const int databaseLimit = 512; // Oracle can't handle more than 1000. use 512 to match SQL
				var processedQuery = dynamicQuery.Compile();
				foreach (var inClauseList in memberIDs.Select((x, i) => new { Index = i, Value = x }).GroupBy(x => x.Index / databaseLimit).Select(x => x.Select(v => v.Value)))
				{
					// The join adds no parameters, so binding matches the plain itemlc branch:
					// queue, the excluded STATUS value 16, then the member batch.
					var result = context.Execute(processedQuery, queueID, 16, new InClauseList(inClauseList));
					if (result != null)
					{
						workers.AddRange(result.Select(i => i.GetDataObject<itemlcxuser>()));
					}
				}

				// This must test the same masked flag as the filter above so that grouping uses
				// the column the IN list filtered on.
				if (maskedFlag == QueueTypeFlags.QTF_Admin_Balanced_ByUser)
				{
					results.AddRange(workers
						.GroupBy(i => i.usernum)
						.Select(i => new KeyValuePair<long, long>(i.Key, i.Count())));
				}
				else if (maskedFlag == QueueTypeFlags.QTF_Admin_Balanced_ByGroup)
				{
					results.AddRange(workers
						.GroupBy(i => i.usergroupnum)
						.Select(i => new KeyValuePair<long, long>(i.Key, i.Count())));
				}
				else if (maskedFlag == QueueTypeFlags.QTF_Admin_Balanced_ByRole)
				{
					results.AddRange(workers
						.GroupBy(i => i.rolenum)
						.Select(i => new KeyValuePair<long, long>(i.Key, i.Count())));
				}

			}
			return results;
		}
	}
}
