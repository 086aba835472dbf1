/*
 * Reads and writes the workflow tables of one named data source. Read methods fill a prepared
 * query's placeholders from their arguments, map each row to its data object with GetDataObject,
 * and wrap the rows in a domain object or list; single-row lookups take the first row and return
 * null, false or 0 when none comes back. Write methods copy a domain object into a table row and
 * insert it, or run a prepared delete or update. Most queries are static fields shared by all
 * instances, while the keyword-match queries and the updates are built per call. The only instance
 * state is the data source name fixed by the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Meldanix.Core;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Workflow;
using Meldanix.Keywords;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using Meldanix.Workflow.Core.Events;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Select = Meldanix.Data.StaticQuery.Select;

namespace Meldanix.Workflow.Core.Data
{
	/// <summary>
	/// Data access for the workflow tables of one data source. Each call opens its own database
	/// context, so separate calls do not share a transaction. In the prepared queries, each
	/// Equals.Value or In.Values is a placeholder, and the arguments passed to Execute fill them in
	/// the same order.
	/// </summary>
	public class WFDataAccess : DataAccessBase
	{
		/// <summary>
		/// The name is checked by the guard before it is stored, because every method passes it on
		/// to NewDatabaseContext and to the key, blob, user and document type helpers.
		/// </summary>
		public WFDataAccess(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
			_dataSourceName = dataSourceName;
		}

		/// <summary>
		/// LCNUM is compared with the constant -1 rather than a placeholder, so this query is
		/// executed with no arguments.
		/// </summary>
		static readonly IQuery _getGlobalWindowTitlesQuery =
			Select
				.From<lifecyclextitle>()
				.Where.Column(lifecyclextitle.Columns.LCNUM).Equals.ConstantValue(-1)
				.EndQuery;

		/// <summary>
		/// Returns the mapped sequence without copying it into a list, so each row is mapped only
		/// as the caller enumerates it.
		/// </summary>
		internal IEnumerable<lifecyclextitle> GetGlobalWindowTitles()
		{
			return NewDatabaseContext(_dataSourceName).Execute(_getGlobalWindowTitlesQuery)
				.Select(o => o.GetDataObject<lifecyclextitle>());
		}

		static readonly IQuery _getTransitionFromQueueIDQuery =
			Select
				.From<lctransition>()
				.Where.Column(lctransition.Columns.STATENUMFROM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Collects every transition whose STATENUMFROM equals the queue ID and wraps each row in a
		/// Transition bound to this data source. AddRange forces the lazy Select, so the list is
		/// complete on return, and it is empty when nothing matches.
		/// </summary>
		internal ICoreObjectList<ITransition> GetTransitionsFromQueueID(long queueID)
		{
			Guard.DoNotVerify(queueID);

			IEnumerable<ITransition> transitions =
				NewDatabaseContext(_dataSourceName).Execute(_getTransitionFromQueueIDQuery, queueID)
				.Select(o => new Transition(_dataSourceName, o.GetDataObject<lctransition>()));
			CoreObjectList<ITransition> result = new CoreObjectList<ITransition>();
			result.AddRange(transitions);
			return result;
		}

		/// <summary>
		/// The two placeholders take the user and then the queue. Sorting on SEQNUM returns the
		/// options in the sequence that AddTasklistUserOptions stored through its index argument.
		/// </summary>
		static readonly IQuery _getTaskUserOptionsOfQueueQuery =
			Select
				.From<tasklistuseroptions>()
				.Where.Column(tasklistuseroptions.Columns.USERNUM).Equals.Value
				.And.Column(tasklistuseroptions.Columns.STATENUM).Equals.Value
				.OrderAscendingBy.Column(tasklistuseroptions.Columns.SEQNUM)
				.EndQuery;

		/// <summary>
		/// Returns the user's option rows for one queue in SEQNUM order. An empty list means no
		/// rows are stored for that pair.
		/// </summary>
		internal TasklistUserOptionsList GetTasklistUserOptionsForUser(long userID, long queueID)
		{
			Guard.DoNotVerify(userID);
			Guard.DoNotVerify(queueID);

			IEnumerable<tasklistuseroptions> uo =
				NewDatabaseContext(_dataSourceName).Execute(_getTaskUserOptionsOfQueueQuery, userID, queueID)
				.Select(o => o.GetDataObject<tasklistuseroptions>());
			TasklistUserOptionsList result = new TasklistUserOptionsList();
			result.AddRange(uo);
			return result;
		}

		/// <summary>
		/// Matches every option row for one user and queue pair, with no filter on task, so a
		/// single call clears the whole sequence for that pair.
		/// </summary>
		static readonly IModifierQuery<tasklistuseroptions> _deleteTaskUserOptionsOfQueueQuery =
			Delete<tasklistuseroptions>
				.Where.Column(tasklistuseroptions.Columns.USERNUM).Equals.Value.And
				.Column(tasklistuseroptions.Columns.STATENUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Removes all option rows for the user and queue. A caller can run this before writing a
		/// new sequence with AddTasklistUserOptions, so that old and new SEQNUM values are not
		/// mixed in one read.
		/// </summary>
		internal void DeleteStaleTasklistUserOptions(long userID, long queueID)
		{
			Guard.DoNotVerify(userID);
			Guard.DoNotVerify(queueID);

			NewDatabaseContext(_dataSourceName).Execute(_deleteTaskUserOptionsOfQueueQuery, userID, queueID);
		}

		/// <summary>
		/// Inserts one option row. The index becomes seqnum, the value
		/// GetTasklistUserOptionsForUser sorts on, and no key is generated here, unlike the
		/// transaction log rows.
		/// </summary>
		internal void AddTasklistUserOptions(long userID, long queueID, long taskID, int index, long uoFlags)
		{
			Guard.DoNotVerify(userID);
			Guard.DoNotVerify(queueID);
			Guard.DoNotVerify(taskID);
			Guard.DoNotVerify(index);
			Guard.DoNotVerify(uoFlags);

			var data = new tasklistuseroptions()
			{
				usernum = userID,
				statenum = queueID,
				tasklistnum = taskID,
				seqnum = index,
				flags = uoFlags
			};
			NewDatabaseContext(_dataSourceName).Insert(data, false);
		}

		/// <summary>
		/// Sorts by source, then category, then SEQNUM. Events that share a source and category
		/// come out next to each other in sequence order.
		/// </summary>
		static readonly IQuery _getAllWorkflowEventsQuery =
			Select
				.From<wfevent>()
				.OrderAscendingBy.Column(wfevent.Columns.WFEVENTSOURCE)
				.OrderAscendingBy.Column(wfevent.Columns.WFEVENTCATEGORY)
				.OrderAscendingBy.Column(wfevent.Columns.SEQNUM)
				.EndQuery;

		/// <summary>
		/// Wraps each event row in a WorkflowEvent bound to this data source. The list keeps the
		/// order set by the query.
		/// </summary>
		internal ICoreObjectList<IEvent> GetAllWorkflowEvents()
		{
			DatabaseContext context = NewDatabaseContext(_dataSourceName);
			CoreObjectList<IEvent> result = new CoreObjectList<IEvent>();
			foreach (var item in context.Execute(_getAllWorkflowEventsQuery)
				.Select(o => new Core.Events.WorkflowEvent(_dataSourceName, o.GetDataObject<wfevent>())))
			{
				result.Add(item);
			}
			return result;
		}

		/// <summary>
		/// Has no WHERE clause, so it returns every event property row in the table.
		/// </summary>
		static readonly IQuery _getAllWorkflowEventPropsQuery =
			Select
				.From<wfeventprops>()
				.EndQuery;

		/// <summary>
		/// Passes the lazy sequence of wrapped property rows straight to the WorkflowEventPropsList
		/// constructor, which reads it.
		/// </summary>
		internal WorkflowEventPropsList GetAllWorkflowEventProps()
		{
			IEnumerable<WorkflowEventProps> evProps =
				NewDatabaseContext(_dataSourceName).Execute(_getAllWorkflowEventPropsQuery)
				.Select(o => new WorkflowEventProps(o.GetDataObject<wfeventprops>()));
			return new WorkflowEventPropsList(evProps);
		}

		/// <summary>
		/// Copies the log item's fields into a new wftransactionlog row, casting the two enum
		/// fields to int, and takes the row key from the legacy key generator before the insert.
		/// The key is also written back to logItem.ID. A caller can pass it on to message rows,
		/// since CreateTransactionLogMsgItem writes msgItem.ID into wftransactionnum.
		/// </summary>
		internal long CreateTransactionLogItem(Transactions.TransactionLog.TransactionLogTable logItem)
		{
			Guard.DoNotVerify(logItem);

			// Populate a WFTransactionLog object
			var wftransactionlog = new wftransactionlog()
			{
				wfcontenttype = (int)logItem.ContentType,
				objectname = logItem.ObjectName,
				flags = logItem.Flags,
				param1 = logItem.Param1,
				param2 = logItem.Param2,
				objectnum = logItem.ObjectID,
				logdate = logItem.LogDate,
				usernum = logItem.UserID,
				itemnum = logItem.ContentID,
				statenum = logItem.QueueID,
				lcnum = logItem.LifeCycleID,
				contentclassnum = logItem.ClassID,
				objecttype = (int)logItem.ObjectType,
				wftransactionnum = KeyGenerator.GenerateLegacyKey(_dataSourceName, LegacyKeys.WFTransactionNum)
			};
			// Insert the new WFTransactionLog object
			NewDatabaseContext(_dataSourceName).Insert(wftransactionlog);
			// The key is read from the row object after the insert. It was set from the key
			// generator before the insert, so it equals the generated value.
			logItem.ID = wftransactionlog.wftransactionnum;
			return wftransactionlog.wftransactionnum;
		}

		/// <summary>
		/// Writes one message row linked to a log row through msgItem.ID. The log row must be
		/// created first with CreateTransactionLogItem, and its key must be set on the message
		/// item.
		/// </summary>
		internal void CreateTransactionLogMsgItem(Transactions.TransactionLog.TransactionMsgTable msgItem)
		{
			Guard.DoNotVerify(msgItem);

			// Populate a WFTransactionLogMsg object
			var wftransactionmsg = new wftransactionmsg()
			{
				wftransactionnum = msgItem.ID,
				flags = msgItem.Flags,
				wfmessage = msgItem.Message
			};

			// Insert the new WFTransactionLogMsg object
			NewDatabaseContext(_dataSourceName).Insert(wftransactionmsg);
		}

		/// <summary>
		/// The three placeholders take document, life cycle and status in that order.
		/// </summary>
		static readonly IQuery _getWorkItemForLifeCycleIDQuery =
			Select
				.From<itemlc>()
				.Where.Column(itemlc.Columns.ITEMNUM).Equals.Value
				.And.Column(itemlc.Columns.LCNUM).Equals.Value
				.And.Column(itemlc.Columns.STATUS).Equals.Value
				.EndQuery;

		/// <summary>
		/// Looks up the document's work item in one life cycle, with 0 passed as the status
		/// argument. When several rows match, only the first is used, and null is returned when
		/// none match.
		/// </summary>
		internal LegacyWorkItem GetWorkItemForLifeCycleID(ISession session, long documentID, long lifeCycleID)
		{
			Guard.DoNotVerify(documentID);
			Guard.DoNotVerify(lifeCycleID);

			itemlc workItem = NewDatabaseContext(_dataSourceName).Execute(_getWorkItemForLifeCycleIDQuery, documentID, lifeCycleID, 0)
				.Select(o => o.GetDataObject<itemlc>()).FirstOrDefault();
			if (workItem != null)
			{
				return new LegacyWorkItem(session, workItem);
			}
			return null;
		}

		/// <summary>
		/// Maps the work item's properties onto a new itemlc row and inserts it. Priority is stored
		/// in transitnum and TransitionDateTime in transdate, and no key is generated in this
		/// method.
		/// </summary>
		internal void InsertWorkItem(LegacyWorkItem workItem)
		{
			Guard.DoNotVerify(workItem);

			DatabaseContext context = NewDatabaseContext(_dataSourceName);

			// Populate an ITEMLC object
			var itemlc = new itemlc()
			{
				lcnum = workItem.LifeCycleID,
				statenum = workItem.QueueID,
				itemnum = workItem.DocumentID,
				foldernum = workItem.FolderNum,
				transdate = workItem.TransitionDateTime,
				transitnum = workItem.Priority,
				usernum = workItem.UserNum,
				assignedtogroup = workItem.AssignedToGroupID,
				assignedtouser = workItem.AssignedToUserID,
				status = workItem.Status
			};

			// Insert the new ITEMLC object
			context.Insert(itemlc);
		}

		/// <summary>
		/// Selects every property row of one queue by STATENUM.
		/// </summary>
		static readonly IQuery _getQueuePropertiesQuery =
			Select
				.From<lcstateprops>()
				.Where.Column(lcstateprops.Columns.STATENUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Wraps the queue's property rows, which may be none, in a ConfigurationProperties object.
		/// </summary>
		internal ConfigurationProperties GetQueueProperties(long queueID)
		{
			Guard.DoNotVerify(queueID);

			return new ConfigurationProperties(NewDatabaseContext(_dataSourceName).Execute(_getQueuePropertiesQuery, queueID)
				.Select(o => o.GetDataObject<lcstateprops>()));
		}

		/// <summary>
		/// Selects every property row of one transition by TRANSITNUM.
		/// </summary>
		static readonly IQuery _getTransitionPropertiesQuery =
			Select
				.From<lctransitionprops>()
				.Where.Column(lctransitionprops.Columns.TRANSITNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Wraps the transition's property rows, which may be none, in a ConfigurationProperties
		/// object.
		/// </summary>
		internal ConfigurationProperties GetTransitionProperties(long transitionID)
		{
			Guard.DoNotVerify(transitionID);

			return new ConfigurationProperties(NewDatabaseContext(_dataSourceName).Execute(_getTransitionPropertiesQuery, transitionID)
				.Select(o => o.GetDataObject<lctransitionprops>()));
		}

		/// <summary>
		/// Filters only on ITEMNUM, so it returns the document's rows in every life cycle and with
		/// every status.
		/// </summary>
		static readonly IQuery _getWorkItemForDocumentQuery =
			Select
				.From<itemlc>()
				.Where.Column(itemlc.Columns.ITEMNUM).Equals.Value
				.EndQuery;
		
		/// <summary>
		/// Unlike GetWorkItemForLifeCycleID, this returns every itemlc row of the document. Each
		/// row is wrapped in a LegacyWorkItem that carries the given session.
		/// </summary>
		internal LegacyWorkItemList GetWorkItemsForDocument(ISession session, long documentID)
		{
			Guard.DoNotVerify(documentID);

			var legacyworkItems =
				NewDatabaseContext(_dataSourceName).Execute(_getWorkItemForDocumentQuery, documentID)
				.Select(o => o.GetDataObject<itemlc>());
			LegacyWorkItemList result = new LegacyWorkItemList();
			foreach (var workItem in legacyworkItems)
			{
				result.Add(new LegacyWorkItem(session, workItem));
			}
			return result;
		}

		/// <summary>
		/// Selects the privilege row granted to the user directly on the queue. The placeholders
		/// take the queue and then the user.
		/// </summary>
		static readonly IQuery _getUserQueuePrivilegesQuery =
			Select
				.From<lcstateuserprivs>()
				.Where.Column(lcstateuserprivs.Columns.STATENUM).Equals.Value
				.And.Column(lcstateuserprivs.Columns.USERNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Joins the group privilege rows to the user's group memberships, so one row comes back
		/// for each group that holds the user and has privileges on the queue. The placeholders
		/// take the queue and then the user.
		/// </summary>
		static readonly IQuery _getUserGroupQueuePrivilegesForUserQuery =
			Select
				.From<lcstateusergprivs>()
				.InnerJoin<userxusergroup>()
				.On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(lcstateusergprivs.Columns.USERGROUPNUM)
				.Where.Column(lcstateusergprivs.Columns.STATENUM).Equals.Value
				.And.Column(userxusergroup.Columns.USERNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Merges the user's own privilege bits with those of every group by bitwise OR, starting
		/// from 0. For example, a direct row of 0b0101 and one group row of 0b0010 give 0b0111.
		/// With no rows at all, the result is 0 cast to QueuePrivileges.
		/// </summary>
		internal QueuePrivileges GetUserQueuePrivileges(long queueID, long userID)
		{
			Guard.DoNotVerify(queueID);
			Guard.DoNotVerify(userID);

			DatabaseContext context = NewDatabaseContext(_dataSourceName);

			long privileges = 0;

			// Need the user's privileges
			var userqueueprivs = context.Execute(_getUserQueuePrivilegesQuery, queueID, userID)
				.Select(o => o.GetDataObject<lcstateuserprivs>()).FirstOrDefault();
			// When several direct rows match, only the first is used.
			if (userqueueprivs != null)
			{
				privileges = userqueueprivs.userprivilege0;
			}
			// Need the privileges of all groups to which the user belongs
			foreach (var usergroupprivs in context.Execute(_getUserGroupQueuePrivilegesForUserQuery, queueID, userID)
				.Select(o => o.GetDataObject<lcstateusergprivs>()))
			{
				// Because the bits are combined with OR, a group can add privileges but can never
				// remove one that the user or another group already grants.
				privileges |= usergroupprivs.userprivilege0;
			}

			return (QueuePrivileges)privileges;
		}

		/// <summary>
		/// Joins the queue's role rows to the user's role memberships through ROLENUM. The
		/// placeholders take the queue and then the user.
		/// </summary>
		static readonly IQuery _getRoleQueueFlagsForUserQuery =
			Select
				.From<lcstatexrole>()
				.InnerJoin<userxrole>()
				.On.Column(userxrole.Columns.ROLENUM).Equals.Column(lcstatexrole.Columns.ROLENUM)
				.Where.Column(lcstatexrole.Columns.STATENUM).Equals.Value
				.And.Column(userxrole.Columns.USERNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// ORs together the flags of every role the user holds on the queue. For example, roles
		/// with flags 1 and 4 give 5. The result is 0 when the user holds no role on that queue.
		/// </summary>
		internal long GetRoleQueueFlags(long queueID, long userID)
		{
			Guard.DoNotVerify(queueID);
			Guard.DoNotVerify(userID);

			IEnumerable<lcstatexrole> statexroles =
				NewDatabaseContext(_dataSourceName).Execute(_getRoleQueueFlagsForUserQuery, queueID, userID)
				.Select(o => o.GetDataObject<lcstatexrole>());
			long result = 0;
			
			foreach (var role in statexroles)
			{
				result |= role.flags;
			}

			return result;
		}

		/// <summary>
		/// The two placeholders take the life cycle and then the queue.
		/// </summary>
		static readonly IQuery _getQueueGraphicalPositionQuery =
			Select
				.From<lcxstate>()
				.Where.Column(lcxstate.Columns.LCNUM).Equals.Value
				.And.Column(lcxstate.Columns.STATENUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Returns the position built from the first matching lcxstate row, or null when the queue
		/// has no row in that life cycle.
		/// </summary>
		internal QueueGraphicPosition GetQueueGraphicalPosition(long lifeCycleID, long queueID)
		{
			Guard.DoNotVerify(lifeCycleID);
			Guard.DoNotVerify(queueID);

			return NewDatabaseContext(_dataSourceName).Execute(_getQueueGraphicalPositionQuery, lifeCycleID, queueID)
				.Select(o => new QueueGraphicPosition(o.GetDataObject<lcxstate>())).FirstOrDefault();
		}

		/// <summary>
		/// Finds the user accounts whose USERNAME equals the keyword value stored for the document
		/// in a keyword group table. The record type is found by keywordGroupID and turned into a
		/// query record. That record's table holds both the value column and itemnum. The session
		/// must be a Session, or the cast throws InvalidCastException.
		/// </summary>
		private ICoreObjectList<IUser> GetWorkItemAssignmentsForMatchKWToUserName_KeywordGroup(ISession session,
			long documentID, long keywordGroupID, IKeywordType keywordType)
		{
			Guard.DoNotVerify(documentID);
			Guard.DoNotVerify(keywordGroupID);
			Guard.DoNotVerify(keywordType);

			KeywordRecordType krt = KeywordRecordType.GetKeywordRecordTypes(_dataSourceName).Find(keywordGroupID);
			QueryRecord queryKeywordRecord = QueryRecord.CreateQueryKeywordRecord((Session)session, krt, KeyQueryType.EqualTo);
			// The value column is named kg followed by the keyword type ID. For example, a keyword
			// type with ID 12 uses column kg12 of the group's table.
			DatabaseColumn krtColumn = DatabaseColumn.Create($"kg{keywordType.ID}", queryKeywordRecord.TableDefinition);
			DatabaseColumn itemNumCol = DatabaseColumn.Create("itemnum", queryKeywordRecord.TableDefinition);
			// Built on each call because the joined table depends on the keyword group. The only
			// placeholder is the document ID.
			IQuery getUsersQ =
				Select
					.Columns(useraccount.Columns.All)
					.From<useraccount>()
					.InnerJoin(queryKeywordRecord)
					.On.Column(krtColumn).Equals.Column(useraccount.Columns.USERNAME)
					.Where.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(3L) // exclude AD users...
					.And.Column(itemNumCol).Equals.Value
					.EndQuery;

			IEnumerable<useraccount> userAccounts =
				NewDatabaseContext(_dataSourceName).Execute(getUsersQ, documentID)
					.Select(o => o.GetDataObject<useraccount>());
			CoreObjectList<IUser> result = new CoreObjectList<IUser>();
			
			foreach (var user in userAccounts)
			{
				result.Add(new Meldanix.Core.User(_dataSourceName, user));
			}
			return result;
		}

		/// <summary>
		/// Delegates to the shared keyword group lookup, so this variant runs exactly the same
		/// query as the MIKG variant.
		/// </summary>
		internal ICoreObjectList<IUser> GetWorkItemAssignmentsForMatchKWToUserName_SIKG(
			ISession session, 
			long documentID, 
			long keywordGroupID,
			IKeywordType keywordType)
		{
			return GetWorkItemAssignmentsForMatchKWToUserName_KeywordGroup(session, 
				documentID,
				keywordGroupID,
				keywordType);
		}
		
		/// <summary>
		/// Delegates to the same keyword group lookup as the SIKG variant, with the same arguments.
		/// </summary>
		internal ICoreObjectList<IUser> GetWorkItemAssignmentsForMatchKWToUserName_MIKG(
			ISession session, 
			long documentID, 
			long keywordGroupID,
			IKeywordType keywordType)
		{
			return GetWorkItemAssignmentsForMatchKWToUserName_KeywordGroup(session,
				documentID,
				keywordGroupID,
				keywordType);
		}

		/// <summary>
		/// Compares user names with keyvaluechar in the keyword's own table, where the value and
		/// itemnum sit in the same row. The session must be a Session and the keyword type a
		/// KeywordType, or the casts throw.
		/// </summary>
		internal ICoreObjectList<IUser> GetWorkItemAssignmentsForMatchKWToUserName_SingleTable(
			ISession session, 
			long documentID,
			IKeywordType keywordType)
		{
			Guard.DoNotVerify(documentID);
			Guard.DoNotVerify(keywordType);

			QueryKeyword queryKeyword = QueryKeyword.CreateQueryKeyword((Session)session, (KeywordType)keywordType, KeyQueryType.EqualTo);
			DatabaseColumn kwTableValue = DatabaseColumn.Create("keyvaluechar", queryKeyword.TableDefinition);
			DatabaseColumn itemNumCol = DatabaseColumn.Create("itemnum", queryKeyword.TableDefinition);
			// Built on each call because the joined table comes from the keyword type. The only
			// placeholder is the document ID.
			IQuery getUsersQ =
				Select
					.Columns(useraccount.Columns.All)
					.From<useraccount>()
					.InnerJoin(queryKeyword)
					.On.Column(kwTableValue).Equals.Column(useraccount.Columns.USERNAME)
					.Where.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(3L) // exclude AD users...
					.And.Column(itemNumCol).Equals.Value
					.EndQuery;

			IEnumerable<useraccount> userAccounts =
				NewDatabaseContext(_dataSourceName).Execute(getUsersQ, documentID)
					.Select(o => o.GetDataObject<useraccount>());
			CoreObjectList<IUser> result = new CoreObjectList<IUser>();
			foreach (var user in userAccounts)
			{
				result.Add(new Meldanix.Core.User(_dataSourceName, user));
			}
			return result;
		}

		/// <summary>
		/// Handles keywords kept in two tables: the document's keyword row holds only keywordnum,
		/// and the value text lives in a separate keyword table. The query joins useraccount to
		/// that table on keyvaluechar = USERNAME, joins the document's keyword rows on keywordnum,
		/// and then filters on the document's itemnum.
		/// </summary>
		internal ICoreObjectList<IUser> GetWorkItemAssignmentsForMatchKWToUserName_DualTable(
			ISession session, 
			long documentID,
			IKeywordType keywordType)
		{
			Guard.DoNotVerify(documentID);
			Guard.DoNotVerify(keywordType);

			QueryKeyword queryKeyword = QueryKeyword.CreateQueryKeyword((Session)session, (KeywordType)keywordType, KeyQueryType.EqualTo);
			DatabaseColumn joinColumn = DatabaseColumn.Create("keywordnum", queryKeyword.TableDefinition);
			DatabaseColumn itemNumCol = DatabaseColumn.Create("itemnum", queryKeyword.TableDefinition);
			// The query keyword must implement IDynamicKeywordObject, or the cast throws
			// InvalidCastException.
			DynamicDualTableObject kwtable = ((IDynamicKeywordObject)queryKeyword).KeywordTable;
			DatabaseColumn kwTableValue = DatabaseColumn.Create("keyvaluechar", kwtable.TableDefinition);
			DatabaseColumn kwTableColumn = DatabaseColumn.Create("keywordnum", kwtable.TableDefinition);
			IQuery getUsersQ =
				Select
					.Columns(useraccount.Columns.All)
					.From<useraccount>()
					.InnerJoin(kwtable)
					.On.Column(kwTableValue).Equals.Column(useraccount.Columns.USERNAME)
					.InnerJoin(queryKeyword)
					.On.Column(joinColumn).Equals.Column(kwTableColumn)
					.Where.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(3L) // exclude AD users...
					.And.Column(itemNumCol).Equals.Value
					.EndQuery;

			IEnumerable<useraccount> userAccounts =
				NewDatabaseContext(_dataSourceName).Execute(getUsersQ, documentID)
					.Select(o => o.GetDataObject<useraccount>());
			CoreObjectList<IUser> result = new CoreObjectList<IUser>();
			foreach (var user in userAccounts)
			{
				result.Add(new Meldanix.Core.User(_dataSourceName, user));
			}
			return result;
		}

		/// <summary>
		/// Matches when any page of the given document revision has a file type whose DISPLAYTYPE
		/// equals the third argument.
		/// </summary>
		static readonly IQuery _isImageDocumentQuery =
			Select
				.Columns(filetype.Columns.FILETYPENUM)
				.From<filetype>()
				.InnerJoin<itemdatapage>()
				.On.Column(itemdatapage.Columns.FILETYPENUM).Equals.Column(filetype.Columns.FILETYPENUM)
				.Where.Column(itemdatapage.Columns.ITEMNUM).Equals.Value
				.And.Column(itemdatapage.Columns.DOCREVNUM).Equals.Value
				.And.Column(filetype.Columns.DISPLAYTYPE).Equals.Value
				.EndQuery;

		/// <summary>
		/// BeginScope and EndScope wrap the two DISPLAYTYPE tests so that the OR applies only
		/// between them. Without the scope, AND binds tighter than OR, and a row could match on the
		/// second display type alone, from any document.
		/// </summary>
		static IQuery _isImageOrTextDocumentQuery =
			Select
				.Columns(filetype.Columns.FILETYPENUM)
				.From<filetype>()
				.InnerJoin<itemdatapage>()
				.On.Column(itemdatapage.Columns.FILETYPENUM).Equals.Column(filetype.Columns.FILETYPENUM)
				.Where.Column(itemdatapage.Columns.ITEMNUM).Equals.Value
				.And.Column(itemdatapage.Columns.DOCREVNUM).Equals.Value
				.And.BeginScope.Column(filetype.Columns.DISPLAYTYPE).Equals.Value
				.Or.Column(filetype.Columns.DISPLAYTYPE).Equals.Value
				.EndScope
				.EndQuery;

		/// <summary>
		/// Passes 2 for the display type placeholder. The method returns true whenever
		/// ExecuteDataTable gives back a table rather than null.
		/// </summary>
		internal bool IsImageDocument(long docID, long revision)
		{
			Guard.DoNotVerify(docID);
			Guard.DoNotVerify(revision);

			return NewDatabaseContext(_dataSourceName).ExecuteDataTable(_isImageDocumentQuery, docID, revision, 2L) != null;
		}

		/// <summary>
		/// Passes 2 and then 1 into the two scoped DISPLAYTYPE placeholders. As in IsImageDocument,
		/// the result depends only on whether a table comes back instead of null.
		/// </summary>
		internal bool IsImageOrTextDocument(long docID, long revision)
		{
			Guard.DoNotVerify(docID);
			Guard.DoNotVerify(revision);

			return NewDatabaseContext(_dataSourceName).ExecuteDataTable(_isImageOrTextDocumentQuery, 
				docID, revision, 2L, 1L) != null;
		}

		/// <summary>
		/// Writes three kinds of rows on one context. First comes one property set row per
		/// parameter, all sharing a single generated set number. Then comes an event log row that
		/// points at that set, and then a send queue row that points at the log row. With no
		/// parameters, no key is generated and the log row stores 0 as its set number.
		/// </summary>
		internal void InsertHL7Message(long documentID, long messageID, long destinationID,
			Dictionary<string, string> parameters, long sendMethod)
		{
			Guard.DoNotVerify(documentID);
			Guard.DoNotVerify(messageID);
			Guard.DoNotVerify(destinationID);
			Guard.DoNotVerify(parameters);
			Guard.DoNotVerify(sendMethod);

			DatabaseContext context = NewDatabaseContext(_dataSourceName);
			long propertysetnum = 0;
			if (parameters.Count > 0)
			{
				// Create a HL7PropertySet legacy object
				var hl7propertyset = new hl7propertyset();
				propertysetnum = KeyGenerator.GenerateLegacyKey(_dataSourceName, LegacyKeys.HL7PropertySetNum);
				hl7propertyset.hl7propertysetnum = propertysetnum;
				// The same row object is reused for every parameter, and only its name and value
				// change before each Insert. Each parameter therefore becomes its own row under
				// the shared set number.
				foreach (string item in parameters.Keys)
				{
					hl7propertyset.hl7propertysetname = item;
					hl7propertyset.hl7propertysetvalue = parameters[item];
					context.Insert(hl7propertyset);
				}
			}

			// Create an HL7EventLog object
			var hl7eventlog = new hl7eventlog();
			hl7eventlog.itemnum = documentID;
			hl7eventlog.hl7messagenum = messageID;
			hl7eventlog.hl7destnum = destinationID;
			hl7eventlog.sendmethod = sendMethod;
			hl7eventlog.status = 0;
			hl7eventlog.hl7propertysetnum = propertysetnum;
			// The log date is taken from DataSource.GetDataSourceTime for this data source, not
			// from the local clock.
			hl7eventlog.logdate = DataSource.GetDataSourceTime(_dataSourceName);
			context.Insert(hl7eventlog);

			// hl7lognum is never assigned in this method before the insert. The send queue row
			// gets whatever value the log object holds after context.Insert returns.
			var hl7sendqueue = new hl7sendqueue()
			{
				hl7lognum = hl7eventlog.hl7lognum
			};
			context.Insert(hl7sendqueue);
		}

		/// <summary>
		/// Both filters use IN lists. The first list takes the queue IDs and the second takes the
		/// object types.
		/// </summary>
		static readonly IQuery _getFilterIDsAssignedToMultQueueQuery =
			Select
				.Columns(lcstatexobject.Columns.STATENUM, lcstatexobject.Columns.OBJECTNUM)
				.From<lcstatexobject>()
				.Where.Column(lcstatexobject.Columns.STATENUM).In.Values
				.And.Column(lcstatexobject.Columns.OBJECTTYPE).In.Values
				.EndQuery;

		/// <summary>
		/// Groups lcstatexobject rows by queue and returns, for each queue ID, the object numbers
		/// whose object type is 37 or 54. For example, rows (5,100), (5,101) and (7,200) give {5:
		/// [100, 101], 7: [200]}. Queues with no rows are left out of the dictionary rather than
		/// mapped to an empty list.
		/// </summary>
		internal IDictionary<long, IEnumerable<long>> GetFilterIDsAssignedToMultipleQueues(IEnumerable<long> queueIDs)
		{
			Guard.DoNotVerify(queueIDs);

			return NewDatabaseContext(_dataSourceName).Execute(_getFilterIDsAssignedToMultQueueQuery, 
					new InClauseList(queueIDs), new InClauseList(new[] { 37L, 54L }))
				.Select(o => o.GetDataObject<lcstatexobject>())
				.GroupBy(o => o.statenum)
				.ToDictionary(o => o.Key, o => (IEnumerable<long>)o.Select(o2 => o2.objectnum).ToList());
		}

		/// <summary>
		/// Selects the rows of one queue whose object type is in the list passed as the second
		/// argument.
		/// </summary>
		static readonly IQuery _getDefFilterIDsAssignedToQueueQuery =
			Select
				.Columns(lcstatexobject.Columns.STATENUM, lcstatexobject.Columns.OBJECTNUM)
				.From<lcstatexobject>()
				.Where.Column(lcstatexobject.Columns.STATENUM).Equals.Value
				.And.Column(lcstatexobject.Columns.OBJECTTYPE).In.Values
				.EndQuery;

		/// <summary>
		/// Returns the object number of the first row for the queue with object type 55, or 0 when
		/// there is no such row.
		/// </summary>
		internal long GetQueueDefaultFilter(long queueId)
		{
			Guard.DoNotVerify(queueId);

			var topFilters = NewDatabaseContext(_dataSourceName).Execute(_getDefFilterIDsAssignedToQueueQuery,
					queueId, new InClauseList(new[] { 55L })).Select(o => o.GetDataObject<lcstatexobject>());

			if (topFilters.Count() == 0)
			{
				return 0;
			}
			return topFilters.First().objectnum;
		}

		/// <summary>
		/// Joins namespace rows to the document's xmldocument rows through XMLFORMATNUM. The second
		/// placeholder excludes one format number.
		/// </summary>
		static readonly IQuery _getNamespacesForXmlDocumentQuery =
			Select
				.From<xmlformatns>()
				.InnerJoin<xmldocument>()
				.On.Column(xmldocument.Columns.XMLFORMATNUM).Equals.Column(xmlformatns.Columns.XMLFORMATNUM)
				.Where.Column(xmldocument.Columns.ITEMNUM).Equals.Value
				.And.Column(xmldocument.Columns.XMLFORMATNUM).NotEquals.Value
				.EndQuery;

		/// <summary>
		/// Passes -1 as the format number to exclude and builds a map from prefix to URI. When two
		/// rows share a prefix, the indexer overwrites the entry, so the later row's URI wins.
		/// </summary>
		internal Dictionary<string, string> GetNamespacesForXmlDocument(long documentID)
		{
			Guard.DoNotVerify(documentID);

			DatabaseContext context = NewDatabaseContext(_dataSourceName);
			Dictionary<string, string> result = new Dictionary<string, string>();
			foreach (var row in context.Execute(_getNamespacesForXmlDocumentQuery, documentID, -1))
			{
				xmlformatns format = row.GetDataObject<xmlformatns>();
				result[format.xmlprefix] = format.xmluri;
			}

			return result;
		}

		/// <summary>
		/// Reaches the namespaces through the XDP form registered for a document type, type
		/// revision and institution, in that placeholder order.
		/// </summary>
		static readonly IQuery _getNamespacesForXdpDocumentQuery =
			Select
				.From<xmlformatns>()
				.InnerJoin<dtxdpform>()
				.On.Column(dtxdpform.Columns.XMLFORMATNUM).Equals.Column(xmlformatns.Columns.XMLFORMATNUM)
				.Where.Column(dtxdpform.Columns.ITEMTYPENUM).Equals.Value
				.And.Column(dtxdpform.Columns.ITREVNUM).Equals.Value
				.And.Column(dtxdpform.Columns.INSTITUTION).Equals.Value
				.EndQuery;

		/// <summary>
		/// Fills the three placeholders from the document's type, type revision and institution. As
		/// with XML documents, a repeated prefix keeps the URI of the last row read.
		/// </summary>
		internal Dictionary<string, string> GetNamespacesForXdpDocument(Document doc)
		{
			Guard.DoNotVerify(doc);

			DatabaseContext context = NewDatabaseContext(_dataSourceName);
			Dictionary<string, string> result = new Dictionary<string, string>();
			foreach (var row in context.Execute(_getNamespacesForXdpDocumentQuery, 
				doc.DocumentTypeID, doc.DocumentTypeRevisionID, doc.Institution))
			{
				xmlformatns format = row.GetDataObject<xmlformatns>();
				result[format.xmlprefix] = format.xmluri;
			}
			return result;
		}

		/// <summary>
		/// The three placeholders take document, revision and user in that order.
		/// </summary>
		static readonly IQuery _isDocumentSignedByUserQuery =
			Select
				.From<usersignhist>()
				.Where.Column(usersignhist.Columns.ITEMNUM).Equals.Value
				.And.Column(usersignhist.Columns.DOCREVNUM).Equals.Value
				.And.Column(usersignhist.Columns.USERNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Returns true when at least one signature history row exists for that user on that
		/// document revision.
		/// </summary>
		internal bool IsDocumentSignedByUser(long docID, long revNum, long userID)
		{
			Guard.DoNotVerify(docID);
			Guard.DoNotVerify(revNum);
			Guard.DoNotVerify(userID);

			usersignhist sign = NewDatabaseContext(_dataSourceName).Execute(_isDocumentSignedByUserQuery, docID, revNum, userID)
				.Select(o => o.GetDataObject<usersignhist>()).FirstOrDefault();

			if (sign != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The WHERE clause tests the group first, then the document, then the revision, which
		/// differs from the method's parameter order.
		/// </summary>
		static readonly IQuery _isDocumentSignedByMemberOfGroupQuery =
			Select
				.From<usersignhist>()
				.InnerJoin<userxusergroup>()
				.On.Column(userxusergroup.Columns.USERNUM).Equals.Column(usersignhist.Columns.USERNUM)
				.Where.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Value
				.And.Column(usersignhist.Columns.ITEMNUM).Equals.Value
				.And.Column(usersignhist.Columns.DOCREVNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Returns true when any member of the group has a signature history row for that document
		/// revision.
		/// </summary>
		internal bool IsDocumentSignedByMemberOfGroup(long docID, long revNum, long groupID)
		{
			Guard.DoNotVerify(docID);
			Guard.DoNotVerify(revNum);
			Guard.DoNotVerify(groupID);

			// The arguments are reordered to group, document, revision to match the query. Passing
			// them in parameter order would test the document ID against USERGROUPNUM. The raw row
			// is checked without being mapped to a data object.
			var sign = NewDatabaseContext(_dataSourceName).Execute(_isDocumentSignedByMemberOfGroupQuery, groupID, docID, revNum)
				.FirstOrDefault();

			if (sign != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Counts the itemlc rows in one queue whose TRANSDATE is earlier than a cutoff time and
		/// whose STATUS equals the constant 0.
		/// </summary>
		static IQuery _getAgeCountQuery =
			Select
				.Columns(FunctionExtensions.SQLCountOf(itemlc.Columns.LCNUM))
				.From<itemlc>()
				.Where.Column(itemlc.Columns.STATENUM).Equals.Value
				.And.Column(itemlc.Columns.TRANSDATE).LessThan.Value
				.And.Column(itemlc.Columns.STATUS).Equals.ConstantValue(0)
				.EndQuery;

		/// <summary>
		/// The arguments go queue first and cutoff second, matching the placeholder order. The
		/// count is read through GetSqlCount keyed by LCNUM, and both a missing row and a null
		/// count give 0.
		/// </summary>
		internal long GetAgeCount(DateTime age, long qID)
		{
			Guard.DoNotVerify(qID);
			AggregateDataObject result = NewDatabaseContext(_dataSourceName).Execute(_getAgeCountQuery, qID, age).FirstOrDefault();
			if (result != null)
			{
				return result.GetSqlCount(itemlc.Columns.LCNUM).GetValueOrDefault();
			}
			return 0;
		}

		/// <summary>
		/// Joins the document types to the queue's assignments through ITEMTYPENUM and filters on
		/// the queue.
		/// </summary>
		static readonly IQuery _getDocTypesQuery =
			Select
				.From<doctype>()
				.InnerJoin<lcstatexdoctype>()
				.On.Column(lcstatexdoctype.Columns.ITEMTYPENUM).Equals.Column(doctype.Columns.ITEMTYPENUM)
				.Where.Column(lcstatexdoctype.Columns.STATENUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Looks up each document type assigned to the queue in the list returned by
		/// DocumentType.GetDocumentTypes, matching on itemtypenum. Types missing from that list are
		/// skipped, so the result can be shorter than the row count.
		/// </summary>
		internal DocumentTypeList GetDocumentTypesFromQueueID(long queueID)
		{
			Guard.DoNotVerify(queueID);

			DocumentTypeList result = new DocumentTypeList();
			var docTypes = NewDatabaseContext(_dataSourceName).Execute(_getDocTypesQuery, queueID);
			var serverDocTypes = DocumentType.GetDocumentTypes(_dataSourceName);

			foreach (var item in docTypes)
			{
				var dt = serverDocTypes.Find(item.GetDataObject<doctype>().itemtypenum);
				if (dt != null)
				{
					result.Add(dt);
				}
			}
			return result;
		}

		static readonly IQuery _getAgendaItemQuery =
			Select
				.From<amagendaitem>()
				.Where.Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Returns the agenda item with that number, or null when it does not exist.
		/// InsertAgendaItem calls this to check whether the item exists.
		/// </summary>
		public amagendaitem GetAgendaItem(long agItemID)
		{
			Guard.DoNotVerify(agItemID);

			return NewDatabaseContext(_dataSourceName).Execute(_getAgendaItemQuery, agItemID)
				.Select(o => o.GetDataObject<amagendaitem>()).FirstOrDefault();
		}

		static readonly IQuery _getAgendaItemTypeQuery =
			Select
				.From<amagendaitemtype>()
				.Where.Column(amagendaitemtype.Columns.AGENDAITEMTYPENUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Runs the same query shape as GetAgendaItemTypeByID and returns the same row, or null.
		/// </summary>
		public amagendaitemtype GetAgendaItemType(long agendaItemTypeId)
		{
			Guard.DoNotVerify(agendaItemTypeId);

			return NewDatabaseContext(_dataSourceName).Execute(_getAgendaItemTypeQuery, agendaItemTypeId)
				.Select(o => o.GetDataObject<amagendaitemtype>()).FirstOrDefault();
		}

		static readonly IQuery _getUnityFormQuery =
			Select
				.From<ufform>()
				.Where.Column(ufform.Columns.UFFORMNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Returns the form row with that number, or null.
		/// </summary>
		public ufform GetUnityForm(long formId)
		{
			Guard.DoNotVerify(formId);

			return NewDatabaseContext(_dataSourceName).Execute(_getUnityFormQuery, formId)
				.Select(o => o.GetDataObject<ufform>()).FirstOrDefault();
		}

		/// <summary>
		/// Sorts a form's fields by FORMREVNUM in descending order, so the first row carries the
		/// highest revision.
		/// </summary>
		static readonly IQuery _getMaxFormVersionQuery =
			Select
				.From<uffield>()
				.Where.Column(uffield.Columns.UFFORMNUM).Equals.Value
				.OrderDescendingBy.Column(uffield.Columns.FORMREVNUM)
				.EndQuery;

		/// <summary>
		/// The placeholders take the form and then the revision.
		/// </summary>
		static readonly IQuery _getFormFieldsOfMaxVersionQuery =
			Select
				.From<uffield>()
				.Where.Column(uffield.Columns.UFFORMNUM).Equals.Value
				.And.Column(uffield.Columns.FORMREVNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Works in two steps on one context. It first reads the first row of the descending query
		/// to learn the highest revision, then fetches every field of that revision. For example,
		/// fields in revisions 1, 2 and 3 return only the revision 3 fields. A form with no fields
		/// looks up revision 0, and the result is a lazy sequence.
		/// </summary>
		public IEnumerable<uffield> GetUFFieldsForFormID(long formId)
		{
			Guard.DoNotVerify(formId);

			DatabaseContext context = NewDatabaseContext(_dataSourceName);
			uffield with = context.Execute(_getMaxFormVersionQuery, formId)
				.Select(o => o.GetDataObject<uffield>()).FirstOrDefault();

			long formRevNum = with == null ? 0 : with.formrevnum;
			return context.Execute(_getFormFieldsOfMaxVersionQuery, formId, formRevNum)
				.Select(o => o.GetDataObject<uffield>());
		}

		/// <summary>
		/// Does nothing for a null item. When an item with the same number already exists, the
		/// stored row is left unchanged.
		/// </summary>
		public void InsertAgendaItem(amagendaitem agitem)
		{
			Guard.DoNotVerify(agitem);
			if(agitem != null)
			{
				if(GetAgendaItem(agitem.agendaitemnum) == null)
				{
					NewDatabaseContext(_dataSourceName).Insert(agitem);
				}
			}
		}

		/// <summary>
		/// Builds an update that sets the columns from the given object on the row whose
		/// AGENDAITEMNUM equals its number. When no such row exists, nothing is inserted.
		/// </summary>
		public void UpdateAgendaItem(amagendaitem agitem)
		{
			Guard.DoNotVerify(agitem);
			if(agitem != null)
			{
				IModifierQuery q =
					Update<amagendaitem>.Set.DataObject(agitem)
						.Where.Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Value
						.EndQuery;
				NewDatabaseContext(_dataSourceName).Execute(q, agitem.agendaitemnum);
			}
		}

		static readonly IQuery _getAgendaItemTypeByIDQuery =
			Select
				.From<amagendaitemtype>()
				.Where.Column(amagendaitemtype.Columns.AGENDAITEMTYPENUM).Equals.Value
				.EndQuery;

		public amagendaitemtype GetAgendaItemTypeByID(long id)
		{
			Guard.DoNotVerify(id);

			return NewDatabaseContext(_dataSourceName).Execute(_getAgendaItemTypeByIDQuery, id)
				.Select(o => o.GetDataObject<amagendaitemtype>()).FirstOrDefault();
		}

		static readonly IQuery _getAgendaItemTypeByNameQuery =
			Select
				.From<amagendaitemtype>()
				.Where.Column(amagendaitemtype.Columns.AGENDAITEMTYPNAME).Equals.Value
				.EndQuery;

		/// <summary>
		/// Matches on the exact name through a placeholder and returns the first type found, or
		/// null.
		/// </summary>
		public amagendaitemtype GetAgendaItemTypeByName(string name)
		{
			Guard.DoNotVerify(name);

			return NewDatabaseContext(_dataSourceName).Execute(_getAgendaItemTypeByNameQuery, name)
				.Select(o => o.GetDataObject<amagendaitemtype>()).FirstOrDefault();
		}

		static readonly IQuery _getMeetingTypeByIDQuery =
			Select
				.From<ammeetingtype>()
				.Where.Column(ammeetingtype.Columns.AMMEETINGTYPENUM).Equals.Value
				.EndQuery;

		public ammeetingtype GetMeetingTypeByID(long id)
		{
			Guard.DoNotVerify(id);

			return NewDatabaseContext(_dataSourceName).Execute(_getMeetingTypeByIDQuery, id)
				.Select(o => o.GetDataObject<ammeetingtype>()).FirstOrDefault();
		}

		static readonly IQuery _getMeetingTypeByNameQuery =
			Select
				.From<ammeetingtype>()
				.Where.Column(ammeetingtype.Columns.AMMEETINGTYPENAME).Equals.Value
				.EndQuery;

		/// <summary>
		/// Matches on the exact meeting type name and returns the first row, or null.
		/// </summary>
		public ammeetingtype GetMeetingTypeByName(string name)
		{
			Guard.DoNotVerify(name);

			return NewDatabaseContext(_dataSourceName).Execute(_getMeetingTypeByNameQuery, name)
				.Select(o => o.GetDataObject<ammeetingtype>()).FirstOrDefault();
		}

		static readonly IQuery _getAMMeetTypexItQuery =
			Select
				.From<ammeettypexit>()
				.Where.Column(ammeettypexit.Columns.AGENDAITEMTYPENUM).Equals.Value
				.And.Column(ammeettypexit.Columns.AMMEETINGTYPENUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Returns the link row between an agenda item type and a meeting type, or null when the
		/// two are not linked. The agenda item type goes first in the placeholder order.
		/// </summary>
		public ammeettypexit GetAMMeetTypexIt(long agendaitemtypenum, long meetingtypenum)
		{
			Guard.DoNotVerify(agendaitemtypenum);
			Guard.DoNotVerify(meetingtypenum);

			return NewDatabaseContext(_dataSourceName).Execute(_getAMMeetTypexItQuery, agendaitemtypenum, meetingtypenum)
				.Select(o => o.GetDataObject<ammeettypexit>()).FirstOrDefault();
		}

		static readonly IQuery _getAMAgendaTextQuery =
			Select
				.From<amagendatext>()
				.Where.Column(amagendatext.Columns.AGENDAITEMNUM).Equals.Value
				.And.Column(amagendatext.Columns.TEXTTYPENUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Returns the text of one type for an agenda item, or null. InsertOrUpdateAgendaText uses
		/// this to check whether the text exists.
		/// </summary>
		public amagendatext GetAgendaText(long agItemID, long texttypenum)
		{
			Guard.DoNotVerify(agItemID);
			Guard.DoNotVerify(texttypenum);

			return NewDatabaseContext(_dataSourceName).Execute(_getAMAgendaTextQuery, agItemID, texttypenum)
				.Select(o => o.GetDataObject<amagendatext>()).FirstOrDefault();
		}

		/// <summary>
		/// Inserts the text when GetAgendaText finds no row for the item and text type pair, and
		/// otherwise updates that row from the object. A null argument does nothing.
		/// </summary>
		public void InsertOrUpdateAgendaText(amagendatext amAgendaText)
		{
			Guard.DoNotVerify(amAgendaText);
			if(amAgendaText != null)
			{
				DatabaseContext context = NewDatabaseContext(_dataSourceName);

				if(GetAgendaText(amAgendaText.agendaitemnum, amAgendaText.texttypenum) == null)
				{
					context.Insert(amAgendaText);
				}
				else
				{
					IModifierQuery q =
						Update<amagendatext>.Set.DataObject(amAgendaText)
							.Where.Column(amagendatext.Columns.AGENDAITEMNUM).Equals.Value.And
							.Column(amagendatext.Columns.TEXTTYPENUM).Equals.Value
							.EndQuery;
					context.Execute(q, amAgendaText.agendaitemnum, amAgendaText.texttypenum);
				}
			}
		}

		static IQuery _getAMAgendaItemByAgendaNumAndItemNumQuery =
			Select
				.From<amagendaitemxid>()
				.Where.Column(amagendaitemxid.Columns.AGENDAITEMNUM).Equals.Value
				.And.Column(amagendaitemxid.Columns.ITEMNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Inserts the link between an agenda item and a document only when the pair is not already
		/// stored, so repeated calls add no duplicate row. A null argument does nothing.
		/// </summary>
		public void InsertAMAgendaItemxID(amagendaitemxid agitemxid)
		{
			Guard.DoNotVerify(agitemxid);
			if(agitemxid != null)
			{
				DatabaseContext context = NewDatabaseContext(_dataSourceName);

				if(context.Execute(_getAMAgendaItemByAgendaNumAndItemNumQuery, agitemxid.agendaitemnum, agitemxid.itemnum)
					.Select(o => o.GetDataObject<amagendaitemxid>()).FirstOrDefault() == null)
				{
					context.Insert(agitemxid);
				}
			}
		}

		static readonly IModifierQuery<amagendaitemxid>
			_deleteAMAgendaItemxIdForAgendaItemQuery =
				Delete<amagendaitemxid>
					.Where.Column(amagendaitemxid.Columns.AGENDAITEMNUM).Equals.Value
					.EndQuery;

		/// <summary>
		/// Removes every document link row for the agenda item in one delete.
		/// </summary>
		public void DeleteAMAgendaItemxIdForAgendaItem(long agendaitemnum)
		{
			Guard.DoNotVerify(agendaitemnum);

			NewDatabaseContext(_dataSourceName).Execute(_deleteAMAgendaItemxIdForAgendaItemQuery, agendaitemnum);
		}

		static IQuery _getAgendaTextTypesQuery =
			Select
				.From<amagendatexttype>()
				.EndQuery;

		static IQuery _getTextTypesForAgItemTypequery =
			Select
				.From<amagendatexttype>()
				.InnerJoin<amaitypextexttype>()
				.On.Column(amagendatexttype.Columns.TEXTTYPENUM).Equals.Column(amaitypextexttype.Columns.TEXTTYPENUM)
				.Where.Column(amaitypextexttype.Columns.AGENDAITEMTYPENUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Returns every text type as a lazy sequence, with no filter.
		/// </summary>
		public IEnumerable<amagendatexttype> GetAgendaTextTypes()
		{
			return NewDatabaseContext(_dataSourceName).Execute(_getAgendaTextTypesQuery)
				.Select(o => o.GetDataObject<amagendatexttype>());
		}

		/// <summary>
		/// Unlike GetAgendaTextTypes, this copies the joined rows into a list, so the result is
		/// read once here and keeps the query order.
		/// </summary>
		public IEnumerable<amagendatexttype> GetTextTypesForAgItemType(long agItemTypeID)
		{
			Guard.DoNotVerify(agItemTypeID);

			var agendaItems = NewDatabaseContext(_dataSourceName).Execute(_getTextTypesForAgItemTypequery, agItemTypeID);

			CoreObjectList<amagendatexttype> result = new CoreObjectList<amagendatexttype>();

			foreach (var item in agendaItems)
			{
				amagendatexttype obj = item.GetDataObject<amagendatexttype>();
				result.Add(obj);
			}
			return result;
		}

		static readonly IQuery _getUserGroupsForQueue =
			Select
				.From<userglcstate>()
				.Where.Column(userglcstate.Columns.STATENUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Looks up each group number assigned to the queue in the list returned by
		/// UserGroup.GetUserGroups. Numbers not found in that list are dropped.
		/// </summary>
		internal UserGroupList GetUserGroupsForQueue(long queueID)
		{
			Guard.DoNotVerify(queueID);

			DatabaseContext context = NewDatabaseContext(_dataSourceName);
			UserGroupList result = new UserGroupList();
			var userglcstate = context.Execute(_getUserGroupsForQueue, queueID)
				.Select(o => o.GetDataObject<userglcstate>());

			var usergroups = Meldanix.Core.UserGroup.GetUserGroups(_dataSourceName);
			foreach (var item in userglcstate)
			{
				var usergroup = usergroups.Find(item.usergroupnum);
				if (usergroup != null)
				{
					result.Add(usergroup);
				}
			}
			return result;
		}

		static readonly IQuery _getExternalConfigSQLQuery =
			Select
				.From<externalconfigsql>()
				.Where.Column(externalconfigsql.Columns.EXTERNALCONFIGNUM).Equals.Value
				.EndQuery;

		static readonly IQuery _getExternalConfigSQLParamQuery =
			Select
				.From<externalconfigsqlparam>()
				.Where.Column(externalconfigsqlparam.Columns.EXTERNALCONFIGNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Loads the external configuration row, then its SQL text from a blob when OBBlobNum is
		/// positive, then its parameter rows, all on one context. The row found, or null when there
		/// is none, is passed to the ExternalConfigSQL constructor.
		/// </summary>
		internal ExternalConfigSQL GetExternalConfigurationSQL(long externalConfigID)
		{
			Guard.DoNotVerify(externalConfigID);

			DatabaseContext context = NewDatabaseContext(_dataSourceName);
			externalconfigsql obj = context.Execute(_getExternalConfigSQLQuery, externalConfigID)
				.Select(o => o.GetDataObject<externalconfigsql>()).FirstOrDefault();
			ExternalConfigSQL result = new ExternalConfigSQL(_dataSourceName, obj);
			if (result != null)
			{
				if (result.OBBlobNum > 0)
				{
					// The blob stream is disposed by the using block. A null stream leaves SQL as
					// the constructor set it, and the text is decoded as UTF-8.
					using (Stream stream = BlobAccess<externalconfigsqldata>.ReadBlob(_dataSourceName, result.OBBlobNum))
					{
						if (stream != null)
						{
							using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
							{
								result.SQL = reader.ReadToEnd();
							}
						}
					}
				}

				var sqlParams = context.Execute(_getExternalConfigSQLParamQuery, externalConfigID)
					.Select(o => o.GetDataObject<externalconfigsqlparam>());
				List<ApprovalRoleSQLParam> approvalParams = new List<ApprovalRoleSQLParam>();
				foreach (externalconfigsqlparam param in sqlParams)
				{
					// Negative column lengths are clamped to 0 before the cast to int. For
					// example, -1 becomes 0 and 50 stays 50.
					approvalParams.Add(new ApprovalRoleSQLParam(param.tokenvalue,
						(SQLParamType)param.paramdatatype,
						(int)Math.Max(0, param.paramcolumnlen)));
				}
				result.Parameters = approvalParams;
			}
			return result;
		}

		static readonly IQuery _getActionTypeQuery =
			Select
				.Columns(action.Columns.ACTIONTYPE, action.Columns.ADDINTYPEID)
				.From<action>()
				.Where.Column(action.Columns.ACTIONNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Reads the action's type and add-in ID. For type 10000, the GUID is parsed from the
		/// stored addintypeid text, and the method returns false if the text does not parse; any
		/// other type is mapped to a GUID through WorkflowUtils.GetActionTypeID. A missing action
		/// gives false, with 0 and Guid.Empty as outputs.
		/// </summary>
		public bool GetActionTypeIDForAction(long actionID, out long actionTypeID, out Guid addinTypeID)
		{
			Guard.DoNotVerify(actionID);

			actionTypeID = 0;
			addinTypeID = Guid.Empty;

			var actionType = NewDatabaseContext(_dataSourceName).Execute(_getActionTypeQuery, actionID)
				.Select(o => o.GetDataObject<action>()).FirstOrDefault();
			if (actionType != null)
			{
				actionTypeID = actionType.actiontype;
				if (actionTypeID == 10000)
				{
					if (!Guid.TryParse(actionType.addintypeid, out addinTypeID))
					{
						return false;
					}
				}
				else
				{
					addinTypeID = Common.Core.WorkflowUtils.GetActionTypeID((Meldanix.Workflow.Tasks.ActionType)actionTypeID);
				}
				return true;
			}
			return false;
		}

		static readonly IQuery _getRuleTypeQuery =
			Select
				.Columns(ruletable.Columns.RULETYPE, ruletable.Columns.ADDINTYPEID)
				.From<ruletable>()
				.Where.Column(ruletable.Columns.RULENUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Works like GetActionTypeIDForAction, but on rule rows. Type 10000 parses the stored GUID
		/// text, and other types map through WorkflowUtils.GetRuleTypeID.
		/// </summary>
		internal bool GetRuleTypeIDForRule(long ruleID, out long ruleTypeID, out Guid addinTypeID)
		{
			Guard.DoNotVerify(ruleID);

			ruleTypeID = 0;
			addinTypeID = Guid.Empty;

			var rule = NewDatabaseContext(_dataSourceName).Execute(_getRuleTypeQuery, ruleID)
				.Select(o => o.GetDataObject<ruletable>()).FirstOrDefault();
			if (rule != null)
			{
				ruleTypeID = rule.ruletype;
				if (ruleTypeID == 10000)
				{
					if (!Guid.TryParse(rule.addintypeid, out addinTypeID))
					{
						return false;
					}
				}
				else
				{
					addinTypeID = Common.Core.WorkflowUtils.GetRuleTypeID((Meldanix.Workflow.Tasks.RuleType)ruleTypeID);
				}
				return true;
			}
			return false;
		}

		static IQuery _getUserGroupsForAllLifeCyclesQuery =
			Select
				.From<usergroup>()
				.InnerJoin<userglc>()
				.On.Column(usergroup.Columns.USERGROUPNUM)
				.Equals.Column(userglc.Columns.USERGROUPNUM)
				.EndQuery;

		/// <summary>
		/// Removes duplicate groups that appear under several life cycles by keying on
		/// usergroupnum, so the last row for a number wins. The distinct groups are then sorted by
		/// name.
		/// </summary>
		internal List<usergroup> GetUserGroupsForAllLifeCycles()
		{
			DatabaseContext context = NewDatabaseContext(_dataSourceName);
			Dictionary<long, usergroup> usergroupDic = new Dictionary<long, usergroup>();
			foreach (var item in context.Execute(_getUserGroupsForAllLifeCyclesQuery))
			{
				var usergroup = item.GetDataObject<usergroup>();
				usergroupDic[usergroup.usergroupnum] = usergroup;
			}

			// Alphabetize the user groups
			return (from usergroup in usergroupDic.Values orderby usergroup.usergroupname select usergroup).ToList();
		}

		static IQuery _getUserSignatureQuery =
			Select
				.From<usersignature>()
				.Where.Column(usersignature.Columns.USERNUM)
				.Equals.Value
				.EndQuery;

		/// <summary>
		/// Returns true as soon as any signature row of the user has flag 2 set in usageflags, as
		/// reported by FlagUtility.IsFlagSet. Returns false when the user has no rows or none has
		/// that flag.
		/// </summary>
		internal bool DoesUserHaveSignatures(long userID)
		{
			Guard.DoNotVerify(userID);

			var usersignatures = NewDatabaseContext(_dataSourceName).Execute(_getUserSignatureQuery, userID)
				.Select(o => o.GetDataObject<usersignature>());
			foreach (var item in usersignatures)
			{
				if (FlagUtility.IsFlagSet<int>(item.usageflags, 2))
				{
					return true;
				}
			}
			return false;
		}

		static readonly IQuery _getLifeCycleIdContainingTimerQuery =
			Select
				.Columns(lctimer.Columns.SCOPE)
				.From<lctimer>()
				.Where.Column(lctimer.Columns.TIMERNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Returns the timer's SCOPE value, the only column selected, as the result. Returns 0 when
		/// no timer has that number.
		/// </summary>
		public long GetLifeCycleIdContainingTimer(long timerId)
		{
			Guard.DoNotVerify(timerId);

			var result = NewDatabaseContext(_dataSourceName).Execute(_getLifeCycleIdContainingTimerQuery, timerId)
				.Select(o => o.GetDataObject<lctimer>()).FirstOrDefault();

			if (result != null)
			{
				return result.scope;
			}
			return 0;
		}

		static IQuery _xmlDocumentQuery =
			Select
				.From<xmldocument>()
				.Where.Column(xmldocument.Columns.ITEMNUM).Equals.Value
				.And.Column(xmldocument.Columns.DOCREVNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Returns the first xml document row for the document and revision, or null.
		/// </summary>
		internal xmldocument GetXmlDocument(long docId, long revId)
		{
			Guard.DoNotVerify(docId);
			Guard.DoNotVerify(revId);

			return NewDatabaseContext(_dataSourceName).Execute(_xmlDocumentQuery, docId, revId)
				.Select(o => o.GetDataObject<xmldocument>()).FirstOrDefault();
		}

		static IQuery _isLifeCyclePropertyAssignedQuery =
			Select
				.Columns(actionprops.Columns.PROPERTYNAME)
				.From<actionprops>()
				.Where.Column(actionprops.Columns.PROPERTYNAME).Equals.Value
				.And.Column(actionprops.Columns.ACTIONNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Checks for a property named LifeCycleProperty on the action. The name is passed first
		/// because PROPERTYNAME is the first placeholder.
		/// </summary>
		public bool IsLifeCyclePropertyAssigned(long actionNum)
		{
			Guard.DoNotVerify(actionNum);

			DatabaseContext context = NewDatabaseContext(_dataSourceName);
			// the following line is the key we're looking for
			string lifeCyclePropertyName = "LifeCycleProperty";
			var item = context.Execute(_isLifeCyclePropertyAssignedQuery, lifeCyclePropertyName, actionNum)
				.Select(o => o.GetDataObject<actionprops>()).FirstOrDefault();

			if (item != null)
			{
				return true;
			}
			return false;
		}

		static IQuery _getMonitorFolderIDsQuery =
			Select
				.Columns(sbmonitorfolder.Columns.SBMONITORNUM)
				.From<sbmonitorfolder>()
				.Where.Column(sbmonitorfolder.Columns.SBFOLDERID).Equals.Value
				.EndQuery;

		/// <summary>
		/// Lazily yields the monitor number of every monitor row that watches the folder.
		/// </summary>
		internal IEnumerable<long> GetMonitoredFolderIDs(long folderID)
		{
			Guard.DoNotVerify(folderID);

			return NewDatabaseContext(_dataSourceName).Execute(_getMonitorFolderIDsQuery, folderID)
				.Select(o => o.GetDataObject<sbmonitorfolder>().sbmonitornum);
		}

		static readonly IModifierQuery<sbdocimportcontext> _deleteSBDocImportContextQuery =
			Delete<sbdocimportcontext>
				.Where.Column(sbdocimportcontext.Columns.SBMONITORNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Removes every import context row keyed by the monitor number.
		/// </summary>
		internal void DeleteDocImportContextForMonitor(long sbmonitornum)
		{
			Guard.DoNotVerify(sbmonitornum);

			NewDatabaseContext(_dataSourceName).Execute(_deleteSBDocImportContextQuery, sbmonitornum);
		}

		static readonly IModifierQuery<sbdocimportkeywords> _deleteSBDocImportKeywordsQuery =
			Delete<sbdocimportkeywords>
				.Where.Column(sbdocimportkeywords.Columns.SBMONITORNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Removes every import keyword row keyed by the monitor number.
		/// </summary>
		internal void DeleteDocImportKeywordsForMonitor(long sbmonitornum)
		{
			Guard.DoNotVerify(sbmonitornum);

			NewDatabaseContext(_dataSourceName).Execute(_deleteSBDocImportKeywordsQuery, sbmonitornum);
		}

		static readonly IModifierQuery<sbmonitorfolder> _deleteSBMonitoredFolderQuery =
			Delete<sbmonitorfolder>
				.Where.Column(sbmonitorfolder.Columns.SBFOLDERID).Equals.Value
				.EndQuery;

		/// <summary>
		/// Removes only the folder's monitor rows. GetMonitoredFolderIDs reads these same rows, so
		/// the monitor numbers needed by the two deletes above must be collected before this delete
		/// runs.
		/// </summary>
		internal void DeleteMonitoredFolders(long folderID)
		{
			Guard.DoNotVerify(folderID);

			NewDatabaseContext(_dataSourceName).Execute(_deleteSBMonitoredFolderQuery, folderID);
		}

		/// <summary>
		/// Inserts any data object through a new context and returns the bool result of Insert.
		/// </summary>
		public bool Insert<T>(T dataObject) where T : DataObject
		{
			return NewDatabaseContext(_dataSourceName).Insert(dataObject);
		}
		
		/// <summary>
		/// Set once in the constructor and passed to every context, key, blob and lookup call. It
		/// is the only instance state.
		/// </summary>
		private readonly string _dataSourceName;
	}
}
