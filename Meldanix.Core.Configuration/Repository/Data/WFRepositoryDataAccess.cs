/*
 * Reads and writes the workflow configuration tables behind a repository: life cycles, queues,
 * transitions, task lists, timers, approval processes and roles, load-balance membership,
 * portfolio relations, external SQL configurations and the system-wide workflow option bits. Each
 * method builds its own WhereClause, fluent query or compiled SQL and runs it through a
 * DataOperation or DatabaseContext from the DataAccessBase base class. The static query fields at
 * the end are built once and shared by all instances. The only instance state is an optional
 * TransactionScope, which decides whether blob calls go through that scope or through the data
 * source name. Several deletes are cascades whose statement order matters, and several setters are
 * upserts that update first and insert only when no row was affected.
 */
using System;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Guard = Meldanix.Common.Guard;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Core.Workflow.Common.Flags;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.DatabaseFlags;
using WFEventScopeType = Meldanix.Common.Core.Workflow.WFEventScopeType;

namespace Meldanix.Core.Configuration.Repository.Data
{
	/// <summary>
	/// Each instance is bound either to a data source name or to a TransactionScope by the
	/// constructor used, and methods keep nothing between calls apart from _transactionScope.
	/// </summary>
	internal class WFRepositoryDataAccess : DataAccessBase
	{
		/// <summary>
		/// Only the DataSourceName of the RepositoryDataAccess is used. _transactionScope stays
		/// null, so every blob call made by this instance goes through the data source name.
		/// </summary>
		public WFRepositoryDataAccess(RepositoryDataAccess repositoryDataAccess)
			: base(repositoryDataAccess.DataSourceName)
		{
		}

		/// <summary>
		/// The scope is passed to the base class for data operations and also kept here, because
		/// the BlobAccess calls take the scope as a separate argument rather than through a
		/// DataOperation.
		/// </summary>
		public WFRepositoryDataAccess(RepositoryDataAccess repositoryDataAccess, TransactionScope transactionScope)
			: base(transactionScope)
		{
			this._transactionScope = transactionScope;
		}

		/// <summary>
		/// Same as the first constructor, except that the data source name is supplied directly.
		/// </summary>
		public WFRepositoryDataAccess(string dataSourceName)
			: base(dataSourceName)
		{
		}

		/// <summary>
		/// Generic single-row lookup that matches one numeric column. T must be a DataObject with a
		/// parameterless constructor. Callers in this class (DeleteApprovalRole and the
		/// locking-password methods) check the result for null and treat a missing row as nothing
		/// to do.
		/// </summary>
		internal T GetDataObjectByID<T>(string idColumnName, long id)
			where T : DataObject, new()
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(idColumnName, id);
			return base.NewDataOperation().Select<T>(whereClause);
		}

		internal void DeletePortfolioType(long id)
		{
			// The portfolioxrelations rows that point at the type are deleted before the
			// portfoliotype row. Both deletes use the shared static modifier queries, with the
			// same id as their single parameter.
			DataOperation dataOperation = base.NewDataOperation();
			_deletePortfolioTypeRelationLinks.Execute(dataOperation, new object[] { id });
			_deletePortfolioType.Execute(dataOperation, new object[] { id });
		}

		/// <summary>
		/// Builds a map from externalconfignum to its SQL configuration. It takes only rows whose
		/// externalconfigex partner has config type 1, as _getAllExternalSqlConfig requires.
		/// Statements too long for the inline column are kept in a blob, and this method reads them
		/// back into sqlstmt so callers receive the full text.
		/// </summary>
		internal IDictionary<long, externalconfigsql> GetAllExternalSqlConfig()
		{
			Dictionary<long, externalconfigsql> dictionary = new Dictionary<long, externalconfigsql>();
			DataOperation dataOperation = base.NewDataOperation();
			foreach (AggregateDataObject aggregateDataObject in _getAllExternalSqlConfig.ExecuteList(dataOperation, Array.Empty<object>()))
			{
				externalconfigsql dataObject = aggregateDataObject.GetDataObject<externalconfigsql>(null);
				// A positive obblobnum marks a statement that InsertExternalSQLConfiguartion moved
				// to a blob. A value of 0 means sqlstmt already holds the text and no blob read is
				// needed.
				if (dataObject != null && dataObject.obblobnum > 0L)
				{
					Stream stream = null;
					// When this instance has a transaction scope, the read goes through it so it
					// can see blobs written in the same scope. Otherwise it goes through the data
					// source name.
					stream = ((this._transactionScope == null) ? BlobAccess<externalconfigsqldata>.ReadBlob(base.DataSourceName, dataObject.obblobnum) : BlobAccess<externalconfigsqldata>.ReadBlob(this._transactionScope, dataObject.obblobnum));
					if (stream != null)
					{
						// The using block disposes the blob stream after reading. Decoding as
						// UTF-8 matches the encoding used when InsertExternalSQLConfiguartion
						// writes the blob.
						using (stream)
						{
							StreamReader streamReader = new StreamReader(stream, Encoding.UTF8);
							dataObject.sqlstmt = streamReader.ReadToEnd();
						}
					}
				}
				// Dictionary.Add throws ArgumentException if two result rows share an
				// externalconfignum, so the joined query must yield one row per configuration
				// number.
				dictionary.Add(dataObject.externalconfignum, dataObject);
			}
			return dictionary;
		}

		/// <summary>
		/// Inserts an externalconfigex header with config type 1, then an externalconfigsql row
		/// bound to the same number, and returns that number. The config type of 1 is what lets
		/// _getAllExternalSqlConfig and _getExternalSqlConfigById find the pair again.
		/// </summary>
		internal long InsertExternalSQLConfiguartion(long useExternalConfigID, externalconfigsql dbConfigSQL)
		{
			DataOperation dataOperation = base.NewDataOperation();
			externalconfigex externalconfigex = new externalconfigex();
			externalconfigex.externalconfignum = useExternalConfigID;
			externalconfigex.configtype = 1L;
			dataOperation.Insert<externalconfigex>(externalconfigex);
			// obblobnum is reset first so that a short statement is never stored with a blob
			// number left on the caller's object.
			dbConfigSQL.obblobnum = 0L;
			// Statements longer than 255 characters move to a blob and the inline column is
			// emptied. Example: a 300-character statement is written as UTF-8 bytes to a new blob,
			// sqlstmt becomes empty and obblobnum holds the blob number. A 200-character statement
			// stays inline with obblobnum 0.
			if (dbConfigSQL.sqlstmt.Length > 255)
			{
				string sqlstmt = dbConfigSQL.sqlstmt;
				dbConfigSQL.sqlstmt = string.Empty;
				using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(sqlstmt)))
				{
					long num = 0L;
					// The blob is created through the transaction scope when one is present, using
					// the same choice of route as the read and delete paths.
					num = ((this._transactionScope == null) ? BlobAccess<externalconfigsqldata>.InsertBlob(base.DataSourceName, memoryStream) : BlobAccess<externalconfigsqldata>.InsertBlob(this._transactionScope, memoryStream));
					dbConfigSQL.obblobnum = num;
				}
			}
			// The SQL row takes the header's externalconfignum as read after the header insert,
			// and that same value is returned to the caller.
			dbConfigSQL.externalconfignum = externalconfigex.externalconfignum;
			dataOperation.Insert<externalconfigsql>(dbConfigSQL);
			return externalconfigex.externalconfignum;
		}

		/// <summary>
		/// Removes one external SQL configuration: its blob if there is one, the header row, the
		/// SQL row and all its parameter rows. The blob number has to be read before the rows are
		/// deleted, because afterwards nothing refers to it.
		/// </summary>
		internal void DeleteExternalConfiguration(long externalConfigID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			// _getExternalSqlConfigById matches only headers of config type 1. For a missing
			// configuration, or one of another type, blob deletion is skipped, but the row deletes
			// below still run with the given ID.
			AggregateDataObject aggregateDataObject = _getExternalSqlConfigById.Execute(dataOperation, new object[] { externalConfigID });
			if (aggregateDataObject != null)
			{
				externalconfigsql dataObject = aggregateDataObject.GetDataObject<externalconfigsql>(null);
				if (dataObject != null && dataObject.obblobnum > 0L)
				{
					if (this._transactionScope == null)
					{
						BlobAccess<externalconfigsqldata>.DeleteBlob(base.DataSourceName, dataObject.obblobnum);
					}
					else
					{
						BlobAccess<externalconfigsqldata>.DeleteBlob(this._transactionScope, dataObject.obblobnum);
					}
				}
			}
			WhereClause whereClause = new WhereClause();
			whereClause.Add(externalconfigex.Columns.EXTERNALCONFIGNUM.ColumnName, externalConfigID);
			dataOperation.Delete<externalconfigex>(whereClause);
			whereClause = new WhereClause();
			whereClause.Add(externalconfigsql.Columns.EXTERNALCONFIGNUM.ColumnName, externalConfigID);
			dataOperation.Delete<externalconfigsql>(whereClause);
			// The parameter rows are removed by DeleteAllApprovalRoleSQLParameters, which creates
			// its own DataOperation.
			this.DeleteAllApprovalRoleSQLParameters(externalConfigID);
		}

		/// <summary>
		/// Deletes an approval role and all user memberships of it. When the role's
		/// approvalrolesource equals 3, approvalrolesourceid is passed to
		/// DeleteExternalConfiguration, so that configuration and its blob are removed first.
		/// </summary>
		internal void DeleteApprovalRole(long roleID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			approvalrole dataObjectByID = this.GetDataObjectByID<approvalrole>(approvalrole.Columns.APPROVALROLENUM.ColumnName, roleID);
			if (dataObjectByID != null && dataObjectByID.approvalrolesource == 3L)
			{
				this.DeleteExternalConfiguration(dataObjectByID.approvalrolesourceid);
			}
			WhereClause whereClause = new WhereClause();
			whereClause.Add(approvalrole.Columns.APPROVALROLENUM.ColumnName, roleID);
			// The role row and its userxapprovalrole memberships are deleted whether or not the
			// lookup found the role, so an unknown roleID deletes nothing and raises no error.
			dataOperation.Delete<approvalrole>(whereClause);
			whereClause = new WhereClause();
			whereClause.Add(FenteLor.userxapprovalrole.Columns.APPROVALROLENUM.ColumnName, roleID);
			dataOperation.Delete<userxapprovalrole>(whereClause);
		}

		/// <summary>
		/// The membership is inserted only if no row with this role and user already exists, so
		/// repeated calls leave a single row.
		/// </summary>
		internal void AddUserToApprovalRole(long roleID, long userID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.userxapprovalrole.Columns.APPROVALROLENUM.ColumnName, roleID);
			whereClause.Add(FenteLor.userxapprovalrole.Columns.USERNUM.ColumnName, userID);
			userxapprovalrole userxapprovalrole = dataOperation.Select<userxapprovalrole>(whereClause);
			if (userxapprovalrole == null)
			{
				userxapprovalrole = new userxapprovalrole();
				userxapprovalrole.approvalrolenum = roleID;
				userxapprovalrole.usernum = userID;
				dataOperation.Insert<userxapprovalrole>(userxapprovalrole);
			}
		}

		/// <summary>
		/// Deleting a membership that does not exist affects no rows and is not reported.
		/// </summary>
		internal void RemoveUserFromApprovalRole(long roleID, long userID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.userxapprovalrole.Columns.APPROVALROLENUM.ColumnName, roleID);
			whereClause.Add(FenteLor.userxapprovalrole.Columns.USERNUM.ColumnName, userID);
			dataOperation.Delete<userxapprovalrole>(whereClause);
		}

		/// <summary>
		/// Sets externalconfignum on the caller's object, so the parameter is bound to the given
		/// configuration whatever value it held before.
		/// </summary>
		internal void InsertParameterToApprovalRoleSQL(long externalConfigId, externalconfigsqlparam dbObject)
		{
			DataOperation dataOperation = base.NewDataOperation();
			dbObject.externalconfignum = externalConfigId;
			dataOperation.Insert<externalconfigsqlparam>(dbObject);
		}

		/// <summary>
		/// Removes every externalconfigsqlparam row of the configuration through the shared static
		/// delete. Both DeleteExternalConfiguration and DeleteApprovalProcess call it.
		/// </summary>
		internal void DeleteAllApprovalRoleSQLParameters(long externalConfigId)
		{
			DataOperation dataOperation = base.NewDataOperation();
			_deleteExternalConfigSQLParamForExternalConfigID.Execute(dataOperation, new object[] { externalConfigId });
		}

		/// <summary>
		/// Clears every lctransitionprops row of the transition and leaves the lctransition row
		/// itself untouched.
		/// </summary>
		internal void DeleteAllTransitionConfigurationProperties(long transitionID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lctransitionprops.Columns.TRANSITNUM.ColumnName, transitionID);
			base.NewDataOperation().Delete<lctransitionprops>(whereClause);
		}

		/// <summary>
		/// Cascades a transition delete. The compiled statements find their targets through
		/// subqueries on lctransition and ruletable, so the order is fixed: link rows before the
		/// task lists they point into, the rule's task lists before the rule row, and the
		/// lctransition row last. Deleting the transition or rule earlier would leave the later
		/// subqueries matching nothing and leave the dependent rows behind.
		/// </summary>
		internal void DeleteTransition(long transitionID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			// Each two-placeholder statement takes transitionID twice, once per subquery, in the
			// order of its ParameterInfo entries.
			dataOperation.ExecuteNonQuery(_deleteTransitionTaskListLinks, new object[] { transitionID, transitionID });
			dataOperation.ExecuteNonQuery(_deleteTransitionTaskList, new object[] { transitionID, transitionID });
			dataOperation.ExecuteNonQuery(_deleteTransitionRuleTaskListLinks, new object[] { transitionID, transitionID });
			dataOperation.ExecuteNonQuery(_deleteTransitionRuleTaskLists, new object[] { transitionID, transitionID });
			// The ruletable row is removed only here, after both rule task-list statements have
			// read failactionlistnum and succactionlistnum from it.
			dataOperation.ExecuteNonQuery(_deleteTransitionRule, new object[] { transitionID });
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lctransitionprops.Columns.TRANSITNUM.ColumnName, transitionID);
			dataOperation.Delete<lctransitionprops>(whereClause);
			whereClause = new WhereClause();
			// Graphics styles belonging to this transition are matched by scope type 30 together
			// with the transition ID as scope.
			whereClause.Add(wfgfxstyle.Columns.SCOPETYPE.ColumnName, 30L);
			whereClause.Add(wfgfxstyle.Columns.SCOPE.ColumnName, transitionID);
			dataOperation.Delete<wfgfxstyle>(whereClause);
			// The transition's comments and their blobs go through DeleteObjectComment, which uses
			// its own DataOperation.
			this.DeleteObjectComment(transitionID, ObjectCommentsObjectType.WF_Transition);
			whereClause = new WhereClause();
			whereClause.Add(lctransition.Columns.TRANSITNUM.ColumnName, transitionID);
			dataOperation.Delete<lctransition>(whereClause);
		}

		/// <summary>
		/// Deletes the comments of one object in two passes. The first selects the comment rows
		/// that own a blob and deletes each blob. The second deletes all of the object's comment
		/// rows, with or without a blob. The blobs go first because their obblobnum values cannot
		/// be reached once the rows are gone.
		/// </summary>
		internal void DeleteObjectComment(long objectID, ObjectCommentsObjectType objectType)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(objectcomments.Columns.OBJECTNUM.ColumnName, objectID);
			whereClause.Add(objectcomments.Columns.OBJECTTYPE.ColumnName, (long)objectType);
			// Only rows with a nonzero obblobnum are fetched in this pass, and the check inside
			// the loop applies the same condition again.
			whereClause.Add(objectcomments.Columns.OBBLOBNUM.ColumnName, 0, Operator.NotEquals);
			foreach (objectcomments objectcomments in dataOperation.SelectList<DataObjectList<objectcomments>>(whereClause))
			{
				if (objectcomments.obblobnum != 0L)
				{
					BlobAccess<objectdocumentation>.DeleteBlob(this._transactionScope, objectcomments.obblobnum);
				}
			}
			whereClause = new WhereClause();
			whereClause.Add(objectcomments.Columns.OBJECTNUM.ColumnName, objectID);
			whereClause.Add(objectcomments.Columns.OBJECTTYPE.ColumnName, (long)objectType);
			dataOperation.Delete<objectcomments>(whereClause);
		}

		/// <summary>
		/// Returns one past the highest seqnum in the task list, or 0 when the list has no rows.
		/// Example: rows with seqnum 0, 1 and 4 give 5. An on-abort link stored with seqnum -1
		/// never raises the result, and a list holding only that link gives -1 + 1 = 0.
		/// </summary>
		internal long GetNextTaskSeqNumInTaskList(long taskListID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.tasklistxtask.Columns.TASKLISTNUM.ColumnName, taskListID);
			OrderClause orderClause = new OrderClause();
			orderClause.Add(FenteLor.tasklistxtask.Columns.SEQNUM.ColumnName, OrderType.Descending);
			tasklistxtask tasklistxtask = base.NewDataOperation().Select<tasklistxtask>(whereClause, orderClause);
			if (tasklistxtask != null)
			{
				return tasklistxtask.seqnum + 1L;
			}
			return 0L;
		}

		/// <summary>
		/// Writes one link row with exactly the given seqnum. Nothing checks for duplicates or
		/// renumbers existing rows, so the caller chooses the position.
		/// </summary>
		internal void InsertTaskList2TaskLink(long taskListID, long taskID, TaskListxTaskFlags flags, long seqnum)
		{
			tasklistxtask tasklistxtask = new tasklistxtask();
			tasklistxtask.tasklistnum = taskListID;
			tasklistxtask.tasknum = taskID;
			tasklistxtask.flags = (long)flags;
			tasklistxtask.seqnum = seqnum;
			base.NewDataOperation().Insert<tasklistxtask>(tasklistxtask);
		}

		/// <summary>
		/// Removes a task-list-to-task-list link. The child task list is stored in TASKNUM and the
		/// link carries FLAGS 3. Rows with the same numbers but FLAGS 2 (RemoveTaskList2ActionLink)
		/// or FLAGS 1 (RemoveTaskList2RuleLink) are not touched.
		/// </summary>
		internal void RemoveTaskList2TaskListLink(long parentTaskListID, long taskListID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.tasklistxtask.Columns.TASKLISTNUM.ColumnName, parentTaskListID);
			whereClause.Add(FenteLor.tasklistxtask.Columns.TASKNUM.ColumnName, taskListID);
			whereClause.Add(FenteLor.tasklistxtask.Columns.FLAGS.ColumnName, 3);
			base.NewDataOperation().Delete<tasklistxtask>(whereClause);
		}

		/// <summary>
		/// The insert runs without checking for an identical existing link.
		/// </summary>
		internal void InsertQueue2TimerLink(long queueID, long timerID)
		{
			lcstatextimer lcstatextimer = new lcstatextimer();
			lcstatextimer.statenum = queueID;
			lcstatextimer.timernum = timerID;
			base.NewDataOperation().Insert<lcstatextimer>(lcstatextimer);
		}

		internal void RemoveQueue2TimerLink(long queueID, long timerID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lcstatextimer.Columns.STATENUM.ColumnName, queueID);
			whereClause.Add(lcstatextimer.Columns.TIMERNUM.ColumnName, timerID);
			base.NewDataOperation().Delete<lcstatextimer>(whereClause);
		}

		/// <summary>
		/// Removes every lctimerschedule row of the timer and keeps the timer row.
		/// </summary>
		internal void DeleteAllTimerExecutionWindows(long timerID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lctimerschedule.Columns.TIMERNUM.ColumnName, timerID);
			base.NewDataOperation().Delete<lctimerschedule>(whereClause);
		}

		/// <summary>
		/// Groups every queue-to-task-list link into lists keyed by queue statenum, each sorted by
		/// the link's seqnum. The seqnum is placed in each tasklist's bitmapnum field for the sort,
		/// so the returned objects hold the link order there instead of the stored bitmapnum.
		/// Example: links (queue 7, seq 2, list A) and (queue 7, seq 0, list B) give 7 → [B, A].
		/// </summary>
		internal Dictionary<long, List<tasklist>> LoadQueue2TaskListsMap()
		{
			DataOperation dataOperation = base.NewDataOperation();
			Dictionary<long, List<tasklist>> dictionary = new Dictionary<long, List<tasklist>>();
			foreach (AggregateDataObject aggregateDataObject in
				_getQueueTaskLists.ExecuteList(dataOperation, Array.Empty<object>()))
			{
				// _getQueueTaskLists selects only statenum, seqnum, tasklistnum and flags, so the
				// tasklist objects carry no other stored columns.
				lcstatextasklist dataObject = aggregateDataObject.GetDataObject<lcstatextasklist>(null);
				tasklist dataObject2 = aggregateDataObject.GetDataObject<tasklist>(null);
				List<tasklist> list;
				if (!dictionary.TryGetValue(dataObject.statenum, out list))
				{
					list = new List<tasklist>();
					dictionary.Add(dataObject.statenum, list);
				}
				dataObject2.bitmapnum = dataObject.seqnum;
				list.Add(dataObject2);
			}
			foreach (KeyValuePair<long, List<tasklist>> keyValuePair in dictionary)
			{
				// Sorts ascending by the seqnum held in bitmapnum. Equal values compare as 0, and
				// List.Sort is not a stable sort, so tied links may come back in either order.
				keyValuePair.Value.Sort((tasklist l, tasklist r) => ((l.bitmapnum < r.bitmapnum) ? (-1) : ((l.bitmapnum > r.bitmapnum) ? 1 : 0)));
			}
			return dictionary;
		}

		/// <summary>
		/// Maps each queue to its timers from lcstatextimer joined to lctimer. Timers with the
		/// OBTimer flag are left out, but the queue key is still added, so a queue whose timers all
		/// carry that flag appears with an empty list. Unlike LoadQueue2TaskListsMap, these lists
		/// are not sorted.
		/// </summary>
		internal Dictionary<long, List<lctimer>> LoadQueue2TimersMap()
		{
			DataOperation dataOperation = base.NewDataOperation();
			Dictionary<long, List<lctimer>> dictionary = new Dictionary<long, List<lctimer>>();
			foreach (AggregateDataObject aggregateDataObject in
				_getQueueTimers.ExecuteList(dataOperation, Array.Empty<object>()))
			{
				lctimer dataObject = aggregateDataObject.GetDataObject<lctimer>(null);
				lcstatextimer dataObject2 = aggregateDataObject.GetDataObject<lcstatextimer>(null);
				List<lctimer> list;
				if (!dictionary.TryGetValue(dataObject2.statenum, out list))
				{
					list = new List<lctimer>();
					dictionary.Add(dataObject2.statenum, list);
				}
				if (!FlagUtility.IsFlagSet(dataObject.flags, TimerFlags.OBTimer))
				{
					list.Add(dataObject);
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Creates a queue and appends it to the life cycle. The lcstate row is inserted first with
		/// scope set to the life cycle, and queue.statenum is read after that insert for both the
		/// lcxstate link and the return value. The link's seqnum comes from
		/// GetNextQueueSeqNumInLifeCycle, which counts only the links already stored.
		/// </summary>
		internal long CreateQueue(long lifeCycleID, lcstate queue)
		{
			queue.scope = lifeCycleID;
			DataOperation dataOperation = base.NewDataOperation();
			dataOperation.Insert<lcstate>(queue);
			lcxstate lcxstate = new lcxstate();
			lcxstate.statenum = queue.statenum;
			lcxstate.lcnum = lifeCycleID;
			lcxstate.seqnum = this.GetNextQueueSeqNumInLifeCycle(lifeCycleID);
			dataOperation.Insert<lcxstate>(lcxstate);
			return queue.statenum;
		}

		/// <summary>
		/// Returns one past the highest lcxstate seqnum in the life cycle, or 0 when there is none.
		/// For example, seqnums 0 through 3 give 4, and gaps are not reused.
		/// </summary>
		internal long GetNextQueueSeqNumInLifeCycle(long lifeCycleID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.lcxstate.Columns.LCNUM.ColumnName, lifeCycleID);
			OrderClause orderClause = new OrderClause();
			orderClause.Add(FenteLor.lcxstate.Columns.SEQNUM.ColumnName, OrderType.Descending);
			lcxstate lcxstate = base.NewDataOperation().Select<lcxstate>(whereClause, orderClause);
			if (lcxstate != null)
			{
				return lcxstate.seqnum + 1L;
			}
			return 0L;
		}

		/// <summary>
		/// Writes only XPOS, YPOS and ZINDEX. The statenum set on the object is not in the column
		/// list and is not rewritten. The filter is statenum alone, so every lcxstate row for that
		/// queue receives the same position.
		/// </summary>
		internal void UpdateQueueGraphicalPosition(long queueID, long xpos, long ypos, long zindex)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.lcxstate.Columns.STATENUM.ColumnName, queueID);
			lcxstate lcxstate = new lcxstate();
			lcxstate.statenum = queueID;
			lcxstate.xpos = xpos;
			lcxstate.ypos = ypos;
			lcxstate.zindex = zindex;
			dataOperation.Update<lcxstate>(lcxstate, whereClause, new string[]
			{
				FenteLor.lcxstate.Columns.XPOS.ColumnName,
				FenteLor.lcxstate.Columns.YPOS.ColumnName,
				FenteLor.lcxstate.Columns.ZINDEX.ColumnName
			});
		}

		/// <summary>
		/// Issues one delete per name for the queue. An empty sequence deletes nothing, and a name
		/// that matches no property affects no rows.
		/// </summary>
		internal void DeleteQueuePropertiesWithNames(long queueID, IEnumerable<string> propertyNameList)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = null;
			foreach (string text in propertyNameList)
			{
				whereClause = new WhereClause();
				whereClause.Add(lcstateprops.Columns.STATENUM.ColumnName, queueID);
				whereClause.Add(lcstateprops.Columns.PROPERTYNAME.ColumnName, text);
				dataOperation.Delete<lcstateprops>(whereClause);
			}
		}

		/// <summary>
		/// Replaces the queue's link for one object type. All lcstatexobject rows of that type for
		/// the queue are deleted, then a new row is inserted only when filterID is positive, so
		/// passing 0 clears the default.
		/// </summary>
		internal void SetQueueDefaultFilter(long queueID, long objectType, long filterID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lcstatexobject.Columns.STATENUM.ColumnName, queueID);
			whereClause.Add(lcstatexobject.Columns.OBJECTTYPE.ColumnName, objectType);
			dataOperation.Delete<lcstatexobject>(whereClause);
			if (filterID > 0L)
			{
				lcstatexobject lcstatexobject = new lcstatexobject();
				lcstatexobject.statenum = queueID;
				lcstatexobject.objecttype = objectType;
				lcstatexobject.objectnum = filterID;
				dataOperation.Insert<lcstatexobject>(lcstatexobject);
			}
		}

		/// <summary>
		/// Removes every wfeventprops row of the event and leaves the event row itself.
		/// </summary>
		internal void DeleteAllWorkflowEventConfigurationProperties(long eventID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(wfeventprops.Columns.WFEVENTNUM.ColumnName, eventID);
			base.NewDataOperation().Delete<wfeventprops>(whereClause);
		}

		/// <summary>
		/// Reads only the queuetype column. An unknown queue returns 0, the same value as a queue
		/// with no type bits set.
		/// </summary>
		internal long GetQueueTypeFlags(long queueID)
		{
			lcstate lcstate = _getQueueQueueTypeFlags.Execute<lcstate>(base.NewDataOperation(), new object[] { queueID });
			if (lcstate != null)
			{
				return lcstate.queuetype;
			}
			return 0L;
		}

		/// <summary>
		/// Removes every advancedstate row of the queue, including the default-recipient rows
		/// written by the SetDefaultRecipient methods.
		/// </summary>
		internal void DeleteAdvancedStateForQueueID(long queueID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.advancedstate.Columns.STATENUM.ColumnName, queueID);
			base.NewDataOperation().Delete<advancedstate>(whereClause);
		}

		/// <summary>
		/// Single-member convenience overload that wraps the ID in a one-element array.
		/// </summary>
		internal void InsertLoadBalanceMemberForQueue(long queueID, long lifecycleID, long memberID, bool generic = false, LoadBalanceMemberType assignmenttype = LoadBalanceMemberType.UNKNOWN)
		{
			this.InsertLoadBalanceMemberForQueue(queueID, lifecycleID, new long[] { memberID }, generic, assignmenttype);
		}

		/// <summary>
		/// Chooses storage by generic: document queues store users in lcstatexuser, and generic
		/// queues store typed assignments in lcstatexassignment. An empty list does nothing.
		/// lifecycleID and assignmenttype only reach the database on the generic path.
		/// </summary>
		internal void InsertLoadBalanceMemberForQueue(long queueID, long lifecycleID, IList<long> memberIDs, bool generic = false, LoadBalanceMemberType assignmenttype = LoadBalanceMemberType.UNKNOWN)
		{
			if (memberIDs.Count > 0)
			{
				if (!generic)
				{
					this.InsertLoadBalanceMemberForDocumentQueue(queueID, memberIDs);
					return;
				}
				this.InsertLoadBalanceMemberForGenericQueue(queueID, lifecycleID, memberIDs, assignmenttype);
			}
		}

		/// <summary>
		/// Builds all the rows first, then hands the whole list to a single Insert call.
		/// </summary>
		private void InsertLoadBalanceMemberForDocumentQueue(long queueID, IList<long> memberIDs)
		{
			IList<lcstatexuser> list = new List<lcstatexuser>();
			foreach (long num in memberIDs)
			{
				lcstatexuser lcstatexuser = new lcstatexuser();
				lcstatexuser.statenum = queueID;
				lcstatexuser.usernum = num;
				list.Add(lcstatexuser);
			}
			base.NewDataOperation().Insert<lcstatexuser>(list);
		}

		/// <summary>
		/// Each row carries the life cycle and the member type converted to long. With the default
		/// UNKNOWN, the stored type is whatever that enum value converts to.
		/// </summary>
		private void InsertLoadBalanceMemberForGenericQueue(long queueID, long lifecycleID, IList<long> memberIDs, LoadBalanceMemberType assignmenttype = LoadBalanceMemberType.UNKNOWN)
		{
			IList<lcstatexassignment> list = new List<lcstatexassignment>();
			foreach (long num in memberIDs)
			{
				lcstatexassignment lcstatexassignment = new lcstatexassignment();
				lcstatexassignment.statenum = queueID;
				lcstatexassignment.lcnum = lifecycleID;
				lcstatexassignment.assignmentnum = num;
				lcstatexassignment.assignmenttype = (long)assignmenttype;
				list.Add(lcstatexassignment);
			}
			base.NewDataOperation().Insert<lcstatexassignment>(list);
		}

		/// <summary>
		/// Reads the same tables the insert methods write, choosing by isGeneric. The result is a
		/// LINQ Select projection, so the IDs are extracted only when the caller enumerates it.
		/// </summary>
		public IEnumerable<long> GetLoadBalanceMemberIdsForQueue(bool isGeneric, long queueID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			IEnumerable<long> enumerable;
			if (isGeneric)
			{
				whereClause.Add(lcstatexassignment.Columns.STATENUM.ColumnName, queueID);
				enumerable = dataOperation.SelectList<DataObjectList<lcstatexassignment>>(whereClause).Select((lcstatexassignment o) => o.assignmentnum);
			}
			else
			{
				whereClause.Add(lcstatexuser.Columns.STATENUM.ColumnName, queueID);
				enumerable = dataOperation.SelectList<DataObjectList<lcstatexuser>>(whereClause).Select((lcstatexuser o) => o.usernum);
			}
			return enumerable;
		}

		/// <summary>
		/// Replaces the queue's role links: all rolexlbstate rows for the queue are deleted, then
		/// one row is inserted per role ID. An empty list leaves the queue with no roles, and a
		/// repeated ID produces repeated rows.
		/// </summary>
		internal void UpdateQueue2RoleLinks(long queueID, IEnumerable<long> roleIDList)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(rolexlbstate.Columns.STATENUM.ColumnName, queueID);
			dataOperation.Delete<rolexlbstate>(whereClause);
			foreach (long num in roleIDList)
			{
				rolexlbstate rolexlbstate = new rolexlbstate();
				rolexlbstate.rolenum = num;
				rolexlbstate.statenum = queueID;
				dataOperation.Insert<rolexlbstate>(rolexlbstate);
			}
		}

		/// <summary>
		/// Upserts the default-recipient row used when no keyword matches. That row is identified
		/// by -1 in PERCENTOFDOCS, KEYOPERATOR and KEYTYPENUM for the queue and institution. Only
		/// USERNUM is updated. If the update affects 0 rows, the same object is filled in with the
		/// -1 markers and inserted.
		/// </summary>
		internal void SetDefaultRecipientFor_NonMatchKW2UserNameQueue(long queueID, long defaultRecipientID, long institutionID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.advancedstate.Columns.STATENUM.ColumnName, queueID);
			whereClause.Add(FenteLor.advancedstate.Columns.PERCENTOFDOCS.ColumnName, -1);
			whereClause.Add(FenteLor.advancedstate.Columns.KEYOPERATOR.ColumnName, -1);
			whereClause.Add(FenteLor.advancedstate.Columns.KEYTYPENUM.ColumnName, -1);
			whereClause.Add(FenteLor.advancedstate.Columns.INSTITUTION.ColumnName, institutionID);
			advancedstate advancedstate = new advancedstate();
			advancedstate.usernum = defaultRecipientID;
			DataOperation dataOperation = base.NewDataOperation();
			if (dataOperation.Update<advancedstate>(advancedstate, whereClause, new string[] { FenteLor.advancedstate.Columns.USERNUM.ColumnName }) == 0L)
			{
				advancedstate.statenum = queueID;
				advancedstate.percentofdocs = -1L;
				advancedstate.keyoperator = -1L;
				advancedstate.keytypenum = -1L;
				advancedstate.institution = institutionID;
				dataOperation.Insert<advancedstate>(advancedstate);
			}
		}

		/// <summary>
		/// Same update-then-insert pattern, but keyed only by queue and institution. An update
		/// therefore rewrites USERNUM on every advancedstate row of that queue and institution,
		/// keyword rows included, and an insert happens only when there is none.
		/// </summary>
		internal void SetDefaultRecipientFor_MatchKW2UserNameQueue(long queueID, long defaultRecipientID, long institutionID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.advancedstate.Columns.STATENUM.ColumnName, queueID);
			whereClause.Add(FenteLor.advancedstate.Columns.INSTITUTION.ColumnName, institutionID);
			advancedstate advancedstate = new advancedstate();
			advancedstate.usernum = defaultRecipientID;
			DataOperation dataOperation = base.NewDataOperation();
			if (dataOperation.Update<advancedstate>(advancedstate, whereClause, new string[] { FenteLor.advancedstate.Columns.USERNUM.ColumnName }) == 0L)
			{
				advancedstate.statenum = queueID;
				advancedstate.institution = institutionID;
				dataOperation.Insert<advancedstate>(advancedstate);
			}
		}

		/// <summary>
		/// Inserts one keyword routing row exactly as given, with no check for an existing one.
		/// </summary>
		internal void InsertAdvancedStateForQueueID(long queueID, long userID, string keywordValue, long percentOfDocs, long keyOperator, long keyTypeID, long institutionID)
		{
			advancedstate advancedstate = new advancedstate();
			advancedstate.statenum = queueID;
			advancedstate.usernum = userID;
			advancedstate.keywordvalue = keywordValue;
			advancedstate.percentofdocs = percentOfDocs;
			advancedstate.keyoperator = keyOperator;
			advancedstate.keytypenum = keyTypeID;
			advancedstate.institution = institutionID;
			base.NewDataOperation().Insert<advancedstate>(advancedstate);
		}

		/// <summary>
		/// Writes every lcstate column from the table definition except KEYNUM, DEFSYSTEMWORK,
		/// DEFUSERWORK and LOADBALANCINGWORK, so those four keep their stored values. KEYNUM and
		/// LOADBALANCINGWORK have their own single-column updates in this class.
		/// </summary>
		internal void UpdateQueue(lcstate dbQueue)
		{
			List<string> excludedColumnList = new List<string>();
			excludedColumnList.Add(lcstate.Columns.KEYNUM.ColumnName);
			excludedColumnList.Add(lcstate.Columns.DEFSYSTEMWORK.ColumnName);
			excludedColumnList.Add(lcstate.Columns.DEFUSERWORK.ColumnName);
			excludedColumnList.Add(lcstate.Columns.LOADBALANCINGWORK.ColumnName);
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lcstate.Columns.STATENUM.ColumnName, dbQueue.statenum);
			// The column list is rebuilt from TableDefinitionManager on every call, so any column
			// added to lcstate is written here unless it is also added to the exclusion list.
			string[] array = TableDefinitionManager.GetTableDefinition<lcstate>(false).Columns.Where((ColumnDefinition o) => !excludedColumnList.Contains(o.ColumnName)).Select((ColumnDefinition o) => o.ColumnName)
				.ToArray<string>();
			dataOperation.Update<lcstate>(dbQueue, whereClause, array);
		}

		/// <summary>
		/// Writes only KEYNUM from the given object, for the row matching its statenum.
		/// </summary>
		internal void UpdateQueueAssigneeKeywordTypeID(lcstate queue)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lcstate.Columns.STATENUM.ColumnName, queue.statenum);
			base.NewDataOperation().Update<lcstate>(queue, whereClause, new string[] { lcstate.Columns.KEYNUM.ColumnName });
		}

		/// <summary>
		/// Removes all members of a queue. A generic queue loses its lcstatexassignment and
		/// workitemlcxassignment rows. A document queue loses its lcstatexuser and itemlcxuser
		/// rows, and every itemlc in the queue has assignedtogroup and assignedtouser reset to 0,
		/// so no item still names a removed member.
		/// </summary>
		internal void RemoveAllLoadBalanceMembersFromQueue(long queueID, bool generic = false)
		{
			WhereClause whereClause = new WhereClause();
			if (generic)
			{
				whereClause.Add(lcstatexassignment.Columns.STATENUM.ColumnName, queueID);
				DataOperation dataOperation = base.NewDataOperation();
				dataOperation.Delete<lcstatexassignment>(whereClause);
				whereClause = new WhereClause();
				whereClause.Add(workitemlcxassignment.Columns.STATENUM.ColumnName, queueID);
				dataOperation.Delete<workitemlcxassignment>(whereClause);
				return;
			}
			whereClause.Add(lcstatexuser.Columns.STATENUM.ColumnName, queueID);
			DataOperation dataOperation2 = base.NewDataOperation();
			dataOperation2.Delete<lcstatexuser>(whereClause);
			whereClause = new WhereClause();
			whereClause.Add(itemlcxuser.Columns.STATENUM.ColumnName, queueID);
			dataOperation2.Delete<itemlcxuser>(whereClause);
			whereClause = new WhereClause();
			whereClause.Add(FenteLor.itemlc.Columns.STATENUM.ColumnName, queueID);
			itemlc itemlc = new itemlc();
			itemlc.assignedtogroup = 0L;
			itemlc.assignedtouser = 0L;
			dataOperation2.Update<itemlc>(itemlc, whereClause, new string[]
			{
				FenteLor.itemlc.Columns.ASSIGNEDTOGROUP.ColumnName,
				FenteLor.itemlc.Columns.ASSIGNEDTOUSER.ColumnName
			});
		}

		/// <summary>
		/// Removes selected members. An empty list does nothing, and generic chooses the table
		/// family in the same way as InsertLoadBalanceMemberForQueue.
		/// </summary>
		internal void RemoveLoadBalanceMemberFromQueue(long queueID, LoadBalanceMemberType memberType, IList<long> memberIDs, bool generic)
		{
			if (memberIDs.Count > 0)
			{
				if (!generic)
				{
					this.RemoveLoadBalanceMemberFromDocumentQueue(queueID, memberType, memberIDs);
					return;
				}
				this.RemoveLoadBalanceMemberFromGenericQueue(queueID, memberType, memberIDs);
			}
		}

		/// <summary>
		/// Single-member overload that wraps the ID in a one-element array.
		/// </summary>
		internal void RemoveLoadBalanceMemberFromQueue(long queueID, LoadBalanceMemberType memberType, long memberID, bool generic)
		{
			this.RemoveLoadBalanceMemberFromQueue(queueID, memberType, new long[] { memberID }, generic);
		}

		/// <summary>
		/// Removes members from a document queue in batches of 512 IDs, each passed as an
		/// InClauseList. Example: 1,300 IDs split by index/512 into batches of 512, 512 and 276.
		/// For users, the batch's itemlcxuser rows by USERNUM are deleted and itemlc.assignedtouser
		/// is reset to 0. Groups get the same through USERGROUPNUM and assignedtogroup. Roles lose
		/// only their itemlcxuser rows by ROLENUM.
		/// </summary>
		private void RemoveLoadBalanceMemberFromDocumentQueue(long queueID, LoadBalanceMemberType memberType, IList<long> memberIDs)
		{
			DataOperation dataOperation = base.NewDataOperation();
			// GroupBy keeps the source order within each batch, and the grouping is deferred until
			// the foreach below starts.
			IEnumerable<IEnumerable<long>> enumerable = memberIDs
				.Select((long memberID, int index) => new { Index = index, Value = memberID })
				.GroupBy(member => member.Index / 512)
				.Select(batch => batch.Select(member => member.Value));
			foreach (IEnumerable<long> enumerable2 in enumerable)
			{
				if (memberType == LoadBalanceMemberType.USER)
				{
					_deleteAssignedToUserLink.Execute(dataOperation, new object[]
					{
						queueID,
						new InClauseList(enumerable2)
					});
					_deleteItemLcUsers.Execute(dataOperation, new object[]
					{
						queueID,
						new InClauseList(enumerable2)
					});
				}
				if (memberType == LoadBalanceMemberType.USERGROUP)
				{
					_deleteAssignedToUserGroupLink.Execute(dataOperation, new object[]
					{
						queueID,
						new InClauseList(enumerable2)
					});
					_deleteItemLcUserGroups.Execute(dataOperation, new object[]
					{
						queueID,
						new InClauseList(enumerable2)
					});
				}
				if (memberType == LoadBalanceMemberType.ROLE)
				{
					_deleteAssignedToUserRoleLink.Execute(dataOperation, new object[]
					{
						queueID,
						new InClauseList(enumerable2)
					});
				}
				// This runs for every member type and deletes the lcstatexuser rows whose USERNUM
				// is in the batch.
				_deleteLcStateLoadBalanceUserLinks.Execute(dataOperation, new object[]
				{
					queueID,
					new InClauseList(enumerable2)
				});
			}
		}

		/// <summary>
		/// Generic-queue counterpart. For each batch of 512 IDs it deletes the lcstatexassignment
		/// rows matching queue, member type and IDs. For USER, USERGROUP and ROLE it also deletes
		/// the workitemlcxassignment rows with the same three criteria.
		/// </summary>
		private void RemoveLoadBalanceMemberFromGenericQueue(long queueID, LoadBalanceMemberType memberType, IList<long> memberIDs)
		{
			DataOperation dataOperation = base.NewDataOperation();
			IEnumerable<IEnumerable<long>> enumerable = memberIDs
				.Select((long memberID, int index) => new { Index = index, Value = memberID })
				.GroupBy(member => member.Index / 512)
				.Select(batch => batch.Select(member => member.Value));
			foreach (IEnumerable<long> enumerable2 in enumerable)
			{
				// The parameter order follows the static query: statenum, then assignment type,
				// then the IN list.
				_deleteUserAssignmentLinks.Execute(dataOperation, new object[]
				{
					queueID,
					memberType,
					new InClauseList(enumerable2)
				});
				if (memberType == LoadBalanceMemberType.USER || memberType == LoadBalanceMemberType.USERGROUP || memberType == LoadBalanceMemberType.ROLE)
				{
					_deleteWorkItemAssignmentLinks.Execute(dataOperation, new object[]
					{
						queueID,
						memberType,
						new InClauseList(enumerable2)
					});
				}
			}
		}

		/// <summary>
		/// Returns one past the highest seqnum among the queue's ad hoc task-list links, or 0 when
		/// the queue has none.
		/// </summary>
		internal long GetNextAdHocTaskSeqNumInQueue(long queueID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.lcstatextasklist.Columns.STATENUM.ColumnName, queueID);
			OrderClause orderClause = new OrderClause();
			orderClause.Add(FenteLor.lcstatextasklist.Columns.SEQNUM.ColumnName, OrderType.Descending);
			lcstatextasklist lcstatextasklist = base.NewDataOperation().Select<lcstatextasklist>(whereClause, orderClause);
			if (lcstatextasklist != null)
			{
				return lcstatextasklist.seqnum + 1L;
			}
			return 0L;
		}

		/// <summary>
		/// Inserts without renumbering, so seqnum is exactly what the caller supplies.
		/// </summary>
		internal void InsertQueue2AdhocAPITaskListLink(long queueID, long taskListID, long seqnum)
		{
			lcstatextasklist lcstatextasklist = new lcstatextasklist();
			lcstatextasklist.statenum = queueID;
			lcstatextasklist.tasklistnum = taskListID;
			lcstatextasklist.seqnum = seqnum;
			base.NewDataOperation().Insert<lcstatextasklist>(lcstatextasklist);
		}

		/// <summary>
		/// Sets only LOADBALANCINGWORK, using a fresh lcstate that holds just that value. No other
		/// column of the queue row is written.
		/// </summary>
		internal void UpdateQueueLoadBalancingWorkTaskListID(long queueID, long taskListID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lcstate.Columns.STATENUM.ColumnName, queueID);
			base.NewDataOperation().Update<lcstate>(new lcstate
			{
				loadbalancingwork = taskListID
			}, whereClause, new string[] { lcstate.Columns.LOADBALANCINGWORK.ColumnName });
		}

		/// <summary>
		/// Upserts the parent task list's on-abort link, which is the row with seqnum -1. When the
		/// update touches no row, a new row is inserted with flags 3, seqnum -1 and tasknum set to
		/// onAbortTaskListID.
		/// </summary>
		internal void InsertTaskListOnAbortTaskListLink(long parentTaskListID, long onAbortTaskListID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.tasklistxtask.Columns.TASKLISTNUM.ColumnName, parentTaskListID);
			whereClause.Add(FenteLor.tasklistxtask.Columns.SEQNUM.ColumnName, -1);
			tasklistxtask tasklistxtask = new tasklistxtask();
			tasklistxtask.tasknum = onAbortTaskListID;
			DataOperation dataOperation = base.NewDataOperation();
			if (dataOperation.Update<tasklistxtask>(tasklistxtask, whereClause, new string[] { FenteLor.tasklistxtask.Columns.SEQNUM.ColumnName }) == 0L)
			{
				tasklistxtask.tasklistnum = parentTaskListID;
				tasklistxtask.flags = 3L;
				tasklistxtask.seqnum = -1L;
				dataOperation.Insert<tasklistxtask>(tasklistxtask);
			}
		}

		/// <summary>
		/// A titleID above 0 upserts the queue's title for that window: TITLENUM is updated and a
		/// row is inserted if nothing matched. A titleID of 0 or less deletes the window's title
		/// row.
		/// </summary>
		internal void SetQueueWindowTitle(long queueID, WFWindowTitleEnum window, long titleID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(queuextitle.Columns.STATENUM.ColumnName, queueID);
			whereClause.Add(queuextitle.Columns.WINDOWNUM.ColumnName, (long)window);
			if (titleID > 0L)
			{
				queuextitle queuextitle = new queuextitle();
				queuextitle.titlenum = titleID;
				queuextitle.statenum = queueID;
				queuextitle.windownum = (long)window;
				if (dataOperation.Update<queuextitle>(queuextitle, whereClause, new string[] { queuextitle.Columns.TITLENUM.ColumnName }) == 0L)
				{
					dataOperation.Insert<queuextitle>(queuextitle);
					return;
				}
			}
			else
			{
				dataOperation.Delete<queuextitle>(whereClause);
			}
		}

		/// <summary>
		/// Counts every lifecycle row, with no filter.
		/// </summary>
		internal long GetLifeCycleCount()
		{
			return base.NewDataOperation().SelectCount<lifecycle>();
		}

		internal void DeleteLifeCycleOrgChartLinks(long lifeCycleID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lcxorgchart.Columns.LCNUM.ColumnName, lifeCycleID);
			base.NewDataOperation().Delete<lcxorgchart>(whereClause);
		}

		internal void DeleteLifeCycleCalendarLinks(long lifeCycleID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lcxcalendar.Columns.LCNUM.ColumnName, lifeCycleID);
			base.NewDataOperation().Delete<lcxcalendar>(whereClause);
		}

		/// <summary>
		/// An orgChartID of 0 means no org chart and inserts nothing. No existing link is removed
		/// here, so replacing a link also needs DeleteLifeCycleOrgChartLinks.
		/// </summary>
		internal void SetLifeCycleOrgChart(long lifeCycleID, long orgChartID)
		{
			if (orgChartID == 0L)
			{
				return;
			}
			lcxorgchart lcxorgchart = new lcxorgchart();
			lcxorgchart.lcnum = lifeCycleID;
			lcxorgchart.orgchartnum = orgChartID;
			base.NewDataOperation().Insert<lcxorgchart>(lcxorgchart);
		}

		/// <summary>
		/// Same rule as SetLifeCycleOrgChart: 0 inserts nothing, and existing links are cleared
		/// only by DeleteLifeCycleCalendarLinks.
		/// </summary>
		internal void SetLifeCycleCalendar(long lifeCycleID, long calendarID)
		{
			if (calendarID == 0L)
			{
				return;
			}
			lcxcalendar lcxcalendar = new lcxcalendar();
			lcxcalendar.lcnum = lifeCycleID;
			lcxcalendar.wcalnum = calendarID;
			base.NewDataOperation().Insert<lcxcalendar>(lcxcalendar);
		}

		/// <summary>
		/// Replaces all mappings of the relation. The existing rows are deleted first, then each
		/// given object is stamped with portfolioRelationID, which changes the caller's object, and
		/// inserted.
		/// </summary>
		internal void SetPortfolioRelationMappings(long portfolioRelationID, IEnumerable<portfoliorelmapping> dbObjectList)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(portfoliorelmapping.Columns.PORTFOLIORELNUM.ColumnName, portfolioRelationID);
			dataOperation.Delete<portfoliorelmapping>(whereClause);
			foreach (portfoliorelmapping portfoliorelmapping in dbObjectList)
			{
				portfoliorelmapping.portfoliorelnum = portfolioRelationID;
				dataOperation.Insert<portfoliorelmapping>(portfoliorelmapping);
			}
		}

		/// <summary>
		/// Stores a filter rule link as a task list property named FilterRule, with the rule ID as
		/// decimal text and elementloc set to the next free index. RemoveFilterRuleLink and
		/// UpdateTaskListFilterRuleSequence match the same text form, so the ID formatting must
		/// stay the same.
		/// </summary>
		internal void InsertFilterRuleLink(long taskListID, long ruleID)
		{
			tasklistprops tasklistprops = new tasklistprops();
			tasklistprops.tasklistnum = taskListID;
			tasklistprops.propertyname = "FilterRule";
			tasklistprops.propertytype = 1L;
			tasklistprops.propertyvalue = ruleID.ToString();
			tasklistprops.elementloc = this.GetNextFilterRuleIndex(taskListID);
			tasklistprops.flags = 2L;
			base.NewDataOperation().Insert<tasklistprops>(tasklistprops);
		}

		/// <summary>
		/// Returns one past the highest FilterRule elementloc of the task list, or 0 when there is
		/// none. For example, entries at 0 and 2 give 3, because gaps are not filled.
		/// </summary>
		internal long GetNextFilterRuleIndex(long taskListID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.tasklistprops.Columns.TASKLISTNUM.ColumnName, taskListID);
			whereClause.Add(FenteLor.tasklistprops.Columns.PROPERTYNAME.ColumnName, "FilterRule");
			OrderClause orderClause = new OrderClause();
			orderClause.Add(FenteLor.tasklistprops.Columns.ELEMENTLOC.ColumnName, OrderType.Descending);
			tasklistprops tasklistprops = base.NewDataOperation().Select<tasklistprops>(whereClause, orderClause);
			if (tasklistprops != null)
			{
				return tasklistprops.elementloc + 1L;
			}
			return 0L;
		}

		/// <summary>
		/// The insert runs without checking for an existing identical link.
		/// </summary>
		internal void InsertTaskList2UserGroupLink(long taskListID, long userGroupID)
		{
			usergxtasklist usergxtasklist = new usergxtasklist();
			usergxtasklist.usergroupnum = userGroupID;
			usergxtasklist.tasklistnum = taskListID;
			base.NewDataOperation().Insert<usergxtasklist>(usergxtasklist);
		}

		internal void SetQueueLoadBalancingWorkTaskListID(long queueID, long taskListID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lcstate.Columns.STATENUM.ColumnName, queueID);
			base.NewDataOperation().Update<lcstate>(new lcstate
			{
				loadbalancingwork = taskListID
			}, whereClause, new string[] { lcstate.Columns.LOADBALANCINGWORK.ColumnName });
		}

		/// <summary>
		/// Removes every wfapitaskmapping row of the API task.
		/// </summary>
		internal void DeleteApiTaskMappings(long apiTaskID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(wfapitaskmapping.Columns.APITASKNUM.ColumnName, apiTaskID);
			dataOperation.Delete<wfapitaskmapping>(whereClause);
		}

		/// <summary>
		/// Deletes only the FLAGS 2 link between this parent and child.
		/// </summary>
		internal void RemoveTaskList2ActionLink(long parentTaskListID, long actionID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.tasklistxtask.Columns.TASKLISTNUM.ColumnName, parentTaskListID);
			whereClause.Add(FenteLor.tasklistxtask.Columns.TASKNUM.ColumnName, actionID);
			whereClause.Add(FenteLor.tasklistxtask.Columns.FLAGS.ColumnName, 2);
			base.NewDataOperation().Delete<tasklistxtask>(whereClause);
		}

		/// <summary>
		/// Removes the ad hoc link. The remaining seqnums are not compacted, so gaps can appear.
		/// </summary>
		internal void RemoveQueue2AdhocTaskListLink(long queueID, long taskListID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.lcstatextasklist.Columns.STATENUM.ColumnName, queueID);
			whereClause.Add(FenteLor.lcstatextasklist.Columns.TASKLISTNUM.ColumnName, taskListID);
			base.NewDataOperation().Delete<lcstatextasklist>(whereClause);
		}

		/// <summary>
		/// Matches the rule by the decimal text written in InsertFilterRuleLink. The remaining
		/// elementloc values are not compacted.
		/// </summary>
		internal void RemoveFilterRuleLink(long parentTaskListID, long ruleID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.tasklistprops.Columns.TASKLISTNUM.ColumnName, parentTaskListID);
			whereClause.Add(FenteLor.tasklistprops.Columns.PROPERTYNAME.ColumnName, "FilterRule");
			whereClause.Add(FenteLor.tasklistprops.Columns.PROPERTYVALUE.ColumnName, ruleID.ToString());
			base.NewDataOperation().Delete<tasklistprops>(whereClause);
		}

		/// <summary>
		/// The on-abort link is identified by seqnum -1 alone, so any tasklistxtask row of the
		/// parent with that seqnum is deleted.
		/// </summary>
		internal void DeleteTaskListOnAbortTaskListLink(long parentTaskListID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.tasklistxtask.Columns.TASKLISTNUM.ColumnName, parentTaskListID);
			whereClause.Add(FenteLor.tasklistxtask.Columns.SEQNUM.ColumnName, -1);
			base.NewDataOperation().Delete<tasklistxtask>(whereClause);
		}

		/// <summary>
		/// Deletes only the FLAGS 1 link between this parent and rule.
		/// </summary>
		internal void RemoveTaskList2RuleLink(long parentTaskListID, long ruleID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.tasklistxtask.Columns.TASKLISTNUM.ColumnName, parentTaskListID);
			whereClause.Add(FenteLor.tasklistxtask.Columns.TASKNUM.ColumnName, ruleID);
			whereClause.Add(FenteLor.tasklistxtask.Columns.FLAGS.ColumnName, 1);
			base.NewDataOperation().Delete<tasklistxtask>(whereClause);
		}

		internal void RemoveTaskList2UserGroupLink(long taskListID, long userGroupID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(usergxtasklist.Columns.TASKLISTNUM.ColumnName, taskListID);
			whereClause.Add(usergxtasklist.Columns.USERGROUPNUM.ColumnName, userGroupID);
			base.NewDataOperation().Delete<usergxtasklist>(whereClause);
		}

		/// <summary>
		/// Inserts a queue-to-document-type row scoped to the life cycle, with no duplicate check.
		/// </summary>
		internal void InsertQueue2DocumentTypeLink(long lifeCycleID, long queueID, long documentTypeID)
		{
			lcstatexdoctype lcstatexdoctype = new lcstatexdoctype();
			lcstatexdoctype.lcnum = lifeCycleID;
			lcstatexdoctype.statenum = queueID;
			lcstatexdoctype.itemtypenum = documentTypeID;
			base.NewDataOperation().Insert<lcstatexdoctype>(lcstatexdoctype);
		}

		/// <summary>
		/// The object type is 54 for APIWorkItem content and 37 for any other type.
		/// DeleteQueue2InboxFilterLink makes the same choice so that it finds this row.
		/// </summary>
		internal void InsertQueue2InboxFilterLink(WorkItemType contentType, long queueID, long filterID)
		{
			lcstatexobject lcstatexobject = new lcstatexobject();
			lcstatexobject.statenum = queueID;
			lcstatexobject.objecttype = ((contentType == WorkItemType.APIWorkItem) ? 54L : 37L);
			lcstatexobject.objectnum = filterID;
			base.NewDataOperation().Insert<lcstatexobject>(lcstatexobject);
		}

		internal void InsertQueue2UserGroupLink(long lifeCycleID, long queueID, long userGroupID)
		{
			userglcstate userglcstate = new userglcstate();
			userglcstate.usergroupnum = userGroupID;
			userglcstate.statenum = queueID;
			base.NewDataOperation().Insert<userglcstate>(userglcstate);
		}

		/// <summary>
		/// A row is deleted only when queue, life cycle and document type all match.
		/// </summary>
		internal void DeleteQueue2DocumentTypeLink(long lifeCycleID, long queueID, long documentTypeID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lcstatexdoctype.Columns.STATENUM.ColumnName, queueID);
			whereClause.Add(lcstatexdoctype.Columns.LCNUM.ColumnName, lifeCycleID);
			whereClause.Add(lcstatexdoctype.Columns.ITEMTYPENUM.ColumnName, documentTypeID);
			base.NewDataOperation().Delete<lcstatexdoctype>(whereClause);
		}

		internal void InsertApiTask2UserGroupLink(long apiTaskID, long userGroupID)
		{
			usergwfapitask usergwfapitask = new usergwfapitask();
			usergwfapitask.usergroupnum = userGroupID;
			usergwfapitask.apitasknum = apiTaskID;
			base.NewDataOperation().Insert<usergwfapitask>(usergwfapitask);
		}

		internal void RemoveApiTask2UserGroupLink(long apiTaskID, long userGroupID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(usergwfapitask.Columns.APITASKNUM.ColumnName, apiTaskID);
			whereClause.Add(usergwfapitask.Columns.USERGROUPNUM.ColumnName, userGroupID);
			base.NewDataOperation().Delete<usergwfapitask>(whereClause);
		}

		/// <summary>
		/// Uses the same 54/37 choice by content type as the insert, so the matching row is found.
		/// </summary>
		internal void DeleteQueue2InboxFilterLink(WorkItemType contentType, long queueID, long filterID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lcstatexobject.Columns.STATENUM.ColumnName, queueID);
			whereClause.Add(lcstatexobject.Columns.OBJECTNUM.ColumnName, filterID);
			whereClause.Add(lcstatexobject.Columns.OBJECTTYPE.ColumnName, (contentType == WorkItemType.APIWorkItem) ? 54L : 37L);
			base.NewDataOperation().Delete<lcstatexobject>(whereClause);
		}

		internal void RemoveQueue2UserGroupLink(long queueID, long userGroupID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(userglcstate.Columns.STATENUM.ColumnName, queueID);
			whereClause.Add(userglcstate.Columns.USERGROUPNUM.ColumnName, userGroupID);
			base.NewDataOperation().Delete<userglcstate>(whereClause);
		}

		/// <summary>
		/// Releases ownership of work items in the queue held by members of userGroupID, unless
		/// another user group linked to the same queue still includes that user. Reads go through
		/// dataOperation and the row updates through dataOperation2.
		/// </summary>
		internal void RemoveOwnershipIfGeneric(long queueID, long userGroupID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			// Joins lifecycle to lcstate on lifecycle.lcnum = lcstate.scope to find the queue's
			// life cycle from its statenum.
			IQuery lifeCycleForQueueQuery = ((IEndOfQuery)((IWhere)((IJoinColumn<IPostRHSJoin>)((IJoinColumn<IJoinOperator>)Select
					.From<lifecycle>(null).InnerJoin<lcstate>(null).On)
				.Column(lifecycle.Columns.LCNUM).Equals).Column(lcstate.Columns.SCOPE)).Where
				.Column(lcstate.Columns.STATENUM).Equals.Value).EndQuery;
			AggregateDataObject lifeCycleForQueue = lifeCycleForQueueQuery.Execute(dataOperation, new object[] { queueID });
			lifecycle dataObject = lifeCycleForQueue?.GetDataObject<lifecycle>(null);
			// The method stops when the queue has no life cycle row or when bit 65536 of the life
			// cycle's flags is clear.
			if (dataObject == null || (dataObject.flags & 65536L) == 0L)
			{
				return;
			}
			// query lists the group's members. query2 finds another group of that member linked to
			// the queue. query3 lists the member's work items in the queue. Their positional
			// parameters follow the column order shown in each query.
			IQuery query = ((IEndOfQuery)((IWhere)Select.From<userxusergroup>(null)).Where.Column(
				userxusergroup.Columns.USERGROUPNUM).Equals.Value).EndQuery;
			IQuery query2 = ((IEndOfQuery)((IWhereConnector)((IWhereConnector)((IWhere)((IJoinColumn<IPostRHSJoin>)((IJoinColumn<IJoinOperator>)Select
						.From<userxusergroup>(null).InnerJoin<userglcstate>(null).On)
					.Column(userxusergroup.Columns.USERGROUPNUM).Equals).Column(userglcstate.Columns.USERGROUPNUM)).Where
					.Column(userglcstate.Columns.STATENUM).Equals.Value).And
					.Column(userxusergroup.Columns.USERNUM).Equals.Value).And
				.Column(userglcstate.Columns.USERGROUPNUM).NotEquals.Value).EndQuery;
			IQuery query3 = ((IEndOfQuery)((IWhereConnector)((IWhere)Select.From<workitemlc>(null)).Where
					.Column(workitemlc.Columns.STATENUM).Equals.Value).And
				.Column(workitemlc.Columns.OWNERNUM).Equals.Value).EndQuery;
			DataOperation dataOperation2 = base.NewDataOperation();
			foreach (userxusergroup groupMember in query.ExecuteList<userxusergroup>(dataOperation, new object[] { userGroupID }))
			{
				// A null result means no other linked group keeps the user on the queue, so the
				// user's ownership there is released. Example: user 5 is in groups 10 and 11, both
				// linked to queue 3. Removing group 10 finds group 11, so user 5's items keep
				// their owner.
				if (query2.Execute(dataOperation, new object[]
				{
					queueID,
					groupMember.usernum,
					userGroupID
				}) == null)
				{
					foreach (workitemlc workItem in query3.ExecuteList<workitemlc>(dataOperation, new object[]
					{
						queueID,
						groupMember.usernum
					}))
					{
						// Ownership is released by zeroing ownernum and ownedstatus and setting
						// ownedsince to BelviZaEmptyTime.Value, and the full row is then written
						// back.
						workItem.ownernum = 0L;
						workItem.ownedstatus = 0L;
						workItem.ownedsince = BelviZaEmptyTime.Value;
						dataOperation2.Update<workitemlc>(workItem);
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when the life cycle exists and has both QueueIsDocumentWork and
		/// QueueOwningSupport set. The lookup runs through a DatabaseContext built on the data
		/// source name.
		/// </summary>
		internal bool LifeCycleSuppportsOwnership(long lifeCycleID)
		{
			DatabaseContext databaseContext = new DatabaseContext(base.DataSourceName);
			IQuery query = ((IEndOfQuery)((IWhere)Select.From<lifecycle>(null)).Where.Column(lifecycle.Columns.LCNUM).Equals.Value).EndQuery;
			AggregateDataObject aggregateDataObject = databaseContext.Execute(query, new object[] { lifeCycleID }).FirstOrDefault<AggregateDataObject>();
			if (aggregateDataObject != null)
			{
				lifecycle dataObject = aggregateDataObject.GetDataObject<lifecycle>(null);
				if (dataObject != null && FlagUtility.IsFlagSet<LifeCycleFlags>(dataObject.flags, LifeCycleFlags.QueueIsDocumentWork) && FlagUtility.IsFlagSet<LifeCycleFlags>(dataObject.flags, LifeCycleFlags.QueueOwningSupport))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Releases ownership of every work item in the life cycle whose ownernum is not 0. Each
		/// item is reset the same way as in RemoveOwnershipIfGeneric and written back with one
		/// update per row.
		/// </summary>
		internal void RemoveAllOwnershipInLifeCycle(long lifeCycleID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			IQuery query = ((IEndOfQuery)((IWhereConstantValue)((IWhereConnector)((IWhere)Select.From<workitemlc>(null)).Where
					.Column(workitemlc.Columns.LCNUM).Equals.Value).And
				.Column(workitemlc.Columns.OWNERNUM).NotEquals).ConstantValue(0)).EndQuery;
			foreach (workitemlc workitemlc in query.ExecuteList<workitemlc>(dataOperation, new object[] { lifeCycleID }))
			{
				workitemlc.ownernum = 0L;
				workitemlc.ownedstatus = 0L;
				workitemlc.ownedsince = BelviZaEmptyTime.Value;
				dataOperation.Update<workitemlc>(workitemlc);
			}
		}

		internal void RemoveUserGroupQueuePrivileges(long queueID, long userGroupID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.lcstateusergprivs.Columns.STATENUM.ColumnName, queueID);
			whereClause.Add(FenteLor.lcstateusergprivs.Columns.USERGROUPNUM.ColumnName, userGroupID);
			base.NewDataOperation().Delete<lcstateusergprivs>(whereClause);
		}

		internal void RemoveUserQueuePrivileges(long queueID, long userID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.lcstateuserprivs.Columns.STATENUM.ColumnName, queueID);
			whereClause.Add(FenteLor.lcstateuserprivs.Columns.USERNUM.ColumnName, userID);
			base.NewDataOperation().Delete<lcstateuserprivs>(whereClause);
		}

		/// <summary>
		/// Updates USERPRIVILEGE0 for the queue and user, and inserts a new row when nothing
		/// matched. privs replaces the stored bits rather than being merged with them.
		/// </summary>
		internal void UpdateOrAddUserQueuePrivileges(long queueID, long userID, long privs)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.lcstateuserprivs.Columns.STATENUM.ColumnName, queueID);
			whereClause.Add(FenteLor.lcstateuserprivs.Columns.USERNUM.ColumnName, userID);
			lcstateuserprivs lcstateuserprivs = new lcstateuserprivs();
			lcstateuserprivs.statenum = queueID;
			lcstateuserprivs.usernum = userID;
			lcstateuserprivs.userprivilege0 = privs;
			if (dataOperation.Update<lcstateuserprivs>(lcstateuserprivs, whereClause, new string[] { FenteLor.lcstateuserprivs.Columns.USERPRIVILEGE0.ColumnName }) == 0L)
			{
				dataOperation.Insert<lcstateuserprivs>(lcstateuserprivs);
			}
		}

		/// <summary>
		/// Adds rights bits to a group's life cycle link. A missing link is created with exactly
		/// configRightsToAdd. An existing link has those bits set through FlagUtility.SetFlag and
		/// is written back in full. Example: stored bits A and C plus added B give A, B and C.
		/// </summary>
		internal void InsertLifeCycle2UserGroupLink(long lifeCycleID, long userGroupID, UserGLCConfigRightsFlags configRightsToAdd)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.userglc.Columns.LCNUM.ColumnName, lifeCycleID);
			whereClause.Add(FenteLor.userglc.Columns.USERGROUPNUM.ColumnName, userGroupID);
			userglc userglc = dataOperation.Select<userglc>(whereClause);
			if (userglc == null)
			{
				userglc = new userglc();
				userglc.lcnum = lifeCycleID;
				userglc.usergroupnum = userGroupID;
				userglc.configrights = (long)configRightsToAdd;
				dataOperation.Insert<userglc>(userglc);
				return;
			}
			userglc.configrights = FlagUtility.SetFlag<UserGLCConfigRightsFlags>(userglc.configrights, configRightsToAdd, true);
			dataOperation.Update<userglc>(userglc, whereClause);
		}

		/// <summary>
		/// Deletes a shape. When the shape points at a style (stylenum not 0), that wfgfxstyle row
		/// is deleted first. An unknown shapeID does nothing.
		/// </summary>
		internal void DeleteLifeCycleShape(long lifeCycleID, long shapeID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.lifecycleshape.Columns.LCSHAPENUM.ColumnName, shapeID);
			lifecycleshape lifecycleshape = dataOperation.Select<lifecycleshape>(whereClause);
			if (lifecycleshape != null)
			{
				if (lifecycleshape.stylenum != 0L)
				{
					WhereClause whereClause2 = new WhereClause();
					whereClause2.Add(wfgfxstyle.Columns.STYLENUM.ColumnName, lifecycleshape.stylenum);
					dataOperation.Delete<wfgfxstyle>(whereClause2);
				}
				dataOperation.Delete<lifecycleshape>(whereClause);
			}
		}

		/// <summary>
		/// Clears rights bits on the link and deletes the row once no bits remain. Example: rights
		/// A|B minus B leaves A and the row is updated. Removing A next leaves 0 and the row is
		/// deleted. A missing link does nothing.
		/// </summary>
		internal void RemoveLifeCycle2UserGroupLink(long lifeCycleID, long userGroupID, UserGLCConfigRightsFlags configRightsToRemove)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.userglc.Columns.LCNUM.ColumnName, lifeCycleID);
			whereClause.Add(FenteLor.userglc.Columns.USERGROUPNUM.ColumnName, userGroupID);
			userglc userglc = dataOperation.Select<userglc>(whereClause);
			if (userglc == null)
			{
				return;
			}
			userglc.configrights = FlagUtility.SetFlag<UserGLCConfigRightsFlags>(userglc.configrights, configRightsToRemove, false);
			if (userglc.configrights == 0L)
			{
				dataOperation.Delete<userglc>(whereClause);
				return;
			}
			dataOperation.Update<userglc>(userglc, whereClause);
		}

		/// <summary>
		/// Same update-or-delete rule as SetQueueWindowTitle, applied to lifecyclextitle.
		/// </summary>
		internal void SetLifeCycleWindowTitle(long lifeCycleID, WFWindowTitleEnum window, long titleID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lifecyclextitle.Columns.LCNUM.ColumnName, lifeCycleID);
			whereClause.Add(lifecyclextitle.Columns.WINDOWNUM.ColumnName, (long)window);
			if (titleID > 0L)
			{
				lifecyclextitle lifecyclextitle = new lifecyclextitle();
				lifecyclextitle.titlenum = titleID;
				lifecyclextitle.lcnum = lifeCycleID;
				lifecyclextitle.windownum = (long)window;
				if (dataOperation.Update<lifecyclextitle>(lifecyclextitle, whereClause, new string[] { lifecyclextitle.Columns.TITLENUM.ColumnName }) == 0L)
				{
					dataOperation.Insert<lifecyclextitle>(lifecyclextitle);
					return;
				}
			}
			else
			{
				dataOperation.Delete<lifecyclextitle>(whereClause);
			}
		}

		/// <summary>
		/// Deletes the relation's mappings first, then its portfolio type links, then the relation
		/// row.
		/// </summary>
		internal void DeletePortfolioRelation(long relationid)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(portfoliorelmapping.Columns.PORTFOLIORELNUM.ColumnName, relationid);
			dataOperation.Delete<portfoliorelmapping>(whereClause);
			whereClause = new WhereClause();
			whereClause.Add(portfolioxrelations.Columns.PORTFOLIORELNUM.ColumnName, relationid);
			dataOperation.Delete<portfolioxrelations>(whereClause);
			whereClause = new WhereClause();
			whereClause.Add(portfoliorelation.Columns.PORTFOLIORELNUM.ColumnName, relationid);
			dataOperation.Delete<portfoliorelation>(whereClause);
		}

		/// <summary>
		/// Keyed by both item type and ID, so items of other types with the same ID keep their
		/// timestamps.
		/// </summary>
		internal void DeleteRepositoryItemTimestamp(RepositoryItemType itemType, long id)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(repitemtimestamp.Columns.REPITEMTYPE.ColumnName, (long)itemType);
			whereClause.Add(repitemtimestamp.Columns.REPITEMNUM.ColumnName, id);
			base.NewDataOperation().Delete<repitemtimestamp>(whereClause);
		}

		internal void InsertPortfolioType2RelationLink(long portfoliotypeid, long relationid)
		{
			portfolioxrelations portfolioxrelations = new portfolioxrelations();
			portfolioxrelations.portfoliotypenum = portfoliotypeid;
			portfolioxrelations.portfoliorelnum = relationid;
			base.NewDataOperation().Insert<portfolioxrelations>(portfolioxrelations);
		}

		/// <summary>
		/// Deletes by example object, so the link is identified by the two fields set on it.
		/// </summary>
		internal void DeletePortfolioType2RelationLink(long portfoliotypeid, long relationid)
		{
			portfolioxrelations portfolioxrelations = new portfolioxrelations();
			portfolioxrelations.portfoliotypenum = portfoliotypeid;
			portfolioxrelations.portfoliorelnum = relationid;
			base.NewDataOperation().Delete<portfolioxrelations>(portfolioxrelations);
		}

		/// <summary>
		/// Inserts the role membership only when no row with this role and user exists, so repeated
		/// calls leave one row.
		/// </summary>
		internal void AddUserToRole(long roleID, long userID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.userxrole.Columns.ROLENUM.ColumnName, roleID);
			whereClause.Add(FenteLor.userxrole.Columns.USERNUM.ColumnName, userID);
			userxrole userxrole = dataOperation.Select<userxrole>(whereClause);
			if (userxrole == null)
			{
				userxrole = new userxrole();
				userxrole.rolenum = roleID;
				userxrole.usernum = userID;
				dataOperation.Insert<userxrole>(userxrole);
			}
		}

		/// <summary>
		/// Returns true when an lcstatexuser row links the user to the queue.
		/// </summary>
		internal bool UserIsQueueLBMember(long queueID, long userID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			return _userIsLbMemberOfQueueQuery.Execute<lcstatexuser>(dataOperation, new object[]
			{
				queueID,
				userID
			}) != null;
		}

		/// <summary>
		/// Returns the queues linked to the role through rolexlbstate, keeping only those whose
		/// queuetype, as read by WorkflowUtils, marks them load balanced with USER as the member
		/// type.
		/// </summary>
		internal IEnumerable<lcstate> GetLBQueuesForRolexlbstate(long roleID)
		{
			List<lcstate> list = new List<lcstate>();
			DataOperation dataOperation = base.NewDataOperation();
			IQuery query = ((IEndOfQuery)((IWhere)((IJoinColumn<IPostRHSJoin>)((IJoinColumn<IJoinOperator>)Select
					.From<lcstate>(null).InnerJoin<rolexlbstate>(null).On)
				.Column(lcstate.Columns.STATENUM).Equals).Column(rolexlbstate.Columns.STATENUM)).Where
				.Column(rolexlbstate.Columns.ROLENUM).Equals.Value).EndQuery;
			foreach (AggregateDataObject aggregateDataObject in query.ExecuteList(dataOperation, new object[] { roleID }))
			{
				lcstate dataObject = aggregateDataObject.GetDataObject<lcstate>(null);
				if (dataObject != null && WorkflowUtils.IsQueueLoadBalanced(dataObject.queuetype) && WorkflowUtils.GetQueueLoadBalanceMemberType(dataObject.queuetype) == LoadBalanceMemberType.USER)
				{
					list.Add(dataObject);
				}
			}
			return list;
		}

		internal void RemoveUserFromRole(long roleID, long userID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.userxrole.Columns.ROLENUM.ColumnName, roleID);
			whereClause.Add(FenteLor.userxrole.Columns.USERNUM.ColumnName, userID);
			dataOperation.Delete<userxrole>(whereClause);
		}

		/// <summary>
		/// Runs _getLBQueuesUserIsAssignedToViaOtherRoles with the role to exclude and the user,
		/// and keeps the statenum of queues whose queuetype gives USER as the load-balance member
		/// type. A queue reached through several join paths can appear more than once.
		/// </summary>
		internal List<long> QueuesThatUserIsAssignedToViaOtherRoles(long roleID, long userID)
		{
			List<long> list = new List<long>();
			DataOperation dataOperation = base.NewDataOperation();
			foreach (AggregateDataObject aggregateDataObject in
				_getLBQueuesUserIsAssignedToViaOtherRoles.ExecuteList(dataOperation, new object[]
				{
					roleID,
					userID
				}))
			{
				lcstate dataObject = aggregateDataObject.GetDataObject<lcstate>(null);
				if (dataObject != null && WorkflowUtils.GetQueueLoadBalanceMemberType(dataObject.queuetype) == LoadBalanceMemberType.USER)
				{
					list.Add(dataObject.statenum);
				}
			}
			return list;
		}

		/// <summary>
		/// Update-then-insert for a user group's privileges on a queue, using the same pattern as
		/// UpdateOrAddUserQueuePrivileges.
		/// </summary>
		internal void UpdateOrAddUserGroupQueuePrivileges(long queueID, long userGroupID, long privs)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.lcstateusergprivs.Columns.STATENUM.ColumnName, queueID);
			whereClause.Add(FenteLor.lcstateusergprivs.Columns.USERGROUPNUM.ColumnName, userGroupID);
			lcstateusergprivs lcstateusergprivs = new lcstateusergprivs();
			lcstateusergprivs.statenum = queueID;
			lcstateusergprivs.usergroupnum = userGroupID;
			lcstateusergprivs.userprivilege0 = privs;
			if (dataOperation.Update<lcstateusergprivs>(lcstateusergprivs, whereClause, new string[] { FenteLor.lcstateuserprivs.Columns.USERPRIVILEGE0.ColumnName }) == 0L)
			{
				dataOperation.Insert<lcstateusergprivs>(lcstateusergprivs);
			}
		}

		/// <summary>
		/// flags is 0 when expandUsers is true and 1 when it is false.
		/// </summary>
		internal void AddApprovalUserToApprovalProcess(long processID, ApprovalUserType approvalUserType, long approvalUserID, bool expandUsers)
		{
			approvprocxapprovuser approvprocxapprovuser = new approvprocxapprovuser
			{
				approvalprocnum = processID,
				approvalusertype = (long)approvalUserType,
				approvalusernum = approvalUserID,
				flags = (expandUsers ? 0L : 1L)
			};
			base.NewDataOperation().Insert<approvprocxapprovuser>(approvprocxapprovuser);
		}

		internal void RemoveApprovalUserFromApprovalProcess(long processID, ApprovalUserType approvalUserType, long approvalUserID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(approvprocxapprovuser.Columns.APPROVALPROCNUM.ColumnName, processID);
			whereClause.Add(approvprocxapprovuser.Columns.APPROVALUSERTYPE.ColumnName, (long)approvalUserType);
			whereClause.Add(approvprocxapprovuser.Columns.APPROVALUSERNUM.ColumnName, approvalUserID);
			base.NewDataOperation().Delete<approvprocxapprovuser>(whereClause);
		}

		/// <summary>
		/// This overload leaves businessfieldname unset. The next overload also stores a name, and
		/// the removal overloads follow the same split.
		/// </summary>
		internal void AddBusinessFieldToApprovalProcess(long processID, BusinessFieldType fieldType, long fieldID)
		{
			approvprocxbusfield approvprocxbusfield = new approvprocxbusfield
			{
				approvalprocnum = processID,
				businessfieldtype = (long)fieldType,
				businessfieldnum = fieldID
			};
			base.NewDataOperation().Insert<approvprocxbusfield>(approvprocxbusfield);
		}

		internal void AddBusinessFieldToApprovalProcess(long processID, BusinessFieldType fieldType, long fieldID, string fieldName)
		{
			approvprocxbusfield approvprocxbusfield = new approvprocxbusfield
			{
				approvalprocnum = processID,
				businessfieldtype = (long)fieldType,
				businessfieldnum = fieldID,
				businessfieldname = fieldName
			};
			base.NewDataOperation().Insert<approvprocxbusfield>(approvprocxbusfield);
		}

		/// <summary>
		/// Without a name in the filter, every row for the process, field type and field ID is
		/// deleted, whatever name it has.
		/// </summary>
		internal void RemoveBusinessfieldFromApprovalProcess(long processID, BusinessFieldType fieldType, long fieldID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(approvprocxbusfield.Columns.APPROVALPROCNUM.ColumnName, processID);
			whereClause.Add(approvprocxbusfield.Columns.BUSINESSFIELDTYPE.ColumnName, (long)fieldType);
			whereClause.Add(approvprocxbusfield.Columns.BUSINESSFIELDNUM.ColumnName, fieldID);
			base.NewDataOperation().Delete<approvprocxbusfield>(whereClause);
		}

		internal void RemoveBusinessfieldFromApprovalProcess(long processID, BusinessFieldType fieldType, long fieldID, string fieldName)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(approvprocxbusfield.Columns.APPROVALPROCNUM.ColumnName, processID);
			whereClause.Add(approvprocxbusfield.Columns.BUSINESSFIELDTYPE.ColumnName, (long)fieldType);
			whereClause.Add(approvprocxbusfield.Columns.BUSINESSFIELDNUM.ColumnName, fieldID);
			whereClause.Add(approvprocxbusfield.Columns.BUSINESSFIELDNAME.ColumnName, fieldName);
			base.NewDataOperation().Delete<approvprocxbusfield>(whereClause);
		}

		/// <summary>
		/// wfcontenttype is always stored as 1.
		/// </summary>
		internal void AddDocumentTypeToApprovalProcess(long processID, long documentTypeID)
		{
			approvprocxitemtype approvprocxitemtype = new approvprocxitemtype
			{
				approvalprocnum = processID,
				itemtypenum = documentTypeID,
				wfcontenttype = 1L
			};
			base.NewDataOperation().Insert<approvprocxitemtype>(approvprocxitemtype);
		}

		/// <summary>
		/// The filter does not include wfcontenttype, so any row for the process and document type
		/// is removed.
		/// </summary>
		internal void RemoveDocumentTypeFromApprovalProcess(long processID, long documentTypeID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(approvprocxitemtype.Columns.APPROVALPROCNUM.ColumnName, processID);
			whereClause.Add(approvprocxitemtype.Columns.ITEMTYPENUM.ColumnName, documentTypeID);
			base.NewDataOperation().Delete<approvprocxitemtype>(whereClause);
		}

		internal void AddUserGroupToApprovalProcess(long processID, long userGroupID)
		{
			approvprocxusergroup approvprocxusergroup = new approvprocxusergroup
			{
				approvalprocnum = processID,
				usergroupnum = userGroupID
			};
			base.NewDataOperation().Insert<approvprocxusergroup>(approvprocxusergroup);
		}

		internal void RemoveUserGroupFromApprovalProcess(long processID, long userGroupID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(approvprocxusergroup.Columns.APPROVALPROCNUM.ColumnName, processID);
			whereClause.Add(approvprocxusergroup.Columns.USERGROUPNUM.ColumnName, userGroupID);
			base.NewDataOperation().Delete<approvprocxusergroup>(whereClause);
		}

		/// <summary>
		/// Deletes an approval process and all its dependent rows. It throws a MeldanixException
		/// with code CANNOT_DELETE_APPROVALPROC_IN_USE when IsApprovalProcessInUse reports a
		/// reference, and returns without deleting when processID is unknown. All child IDs are
		/// gathered before any delete, because their queries join through rows removed part way
		/// through.
		/// </summary>
		internal void DeleteApprovalProcess(long processID)
		{
			if (this.IsApprovalProcessInUse(processID))
			{
				throw new MeldanixException(Strings.GetString("STR_RC_WF_CANTDEL_APPRPROC_IN_USE", new object[] { processID }), "CANNOT_DELETE_APPROVALPROC_IN_USE", 0L);
			}
			DataOperation dataOperation = base.NewDataOperation();
			approvalprocess approvalprocess = _getApprovalProcessByIDQuery.Execute<approvalprocess>(dataOperation, new object[] { processID });
			if (approvalprocess == null)
			{
				return;
			}
			// Level IDs are found through approvalpath. The approvalpath rows are deleted before
			// the level loop, so this list has to be built first.
			List<long> approvalLevelIds = new List<long>();
			foreach (AggregateDataObject aggregateDataObject in _getApprovalLevelsForProcessIDQuery.ExecuteList(dataOperation, new object[] { processID }))
			{
				approvallevel1 approvalLevel = aggregateDataObject.GetDataObject<approvallevel1>(null);
				approvalLevelIds.Add(approvalLevel.approvallevelnum);
			}
			// Condition IDs are found through approvalrule1, which is deleted before the condition
			// loop. The query uses DISTINCT, so a condition shared by several rules appears once.
			List<long> approvalConditionIds = new List<long>();
			foreach (AggregateDataObject aggregateDataObject2 in _getApprovalConditionIDsForProcessQuery.ExecuteList(dataOperation, new object[] { processID }))
			{
				approvalcondition approvalCondition = aggregateDataObject2.GetDataObject<approvalcondition>(null);
				approvalConditionIds.Add(approvalCondition.approvalcondnum);
			}
			// The delegation and escalation configurations are referenced by number from the
			// process row, and 0 means there is none.
			List<long> externalConfigIds = new List<long>();
			if (approvalprocess.delegationconfnum != 0L)
			{
				externalConfigIds.Add(approvalprocess.delegationconfnum);
			}
			if (approvalprocess.escalationconfnum != 0L)
			{
				externalConfigIds.Add(approvalprocess.escalationconfnum);
			}
			List<long> approvalUserRuleIds = new List<long>();
			foreach (AggregateDataObject aggregateDataObject3 in _getApprovalUserRuleIDsForProcessQuery.ExecuteList(dataOperation, new object[] { processID }))
			{
				approvaluserrule approvalUserRule = aggregateDataObject3.GetDataObject<approvaluserrule>(null);
				approvalUserRuleIds.Add(approvalUserRule.approvuserrulenum);
			}
			// This list holds user-rule numbers taken from approvuserrulexapprover rows, one entry
			// per approver row. A rule with two approvers therefore appears twice, and the second
			// delete for it affects no rows.
			List<long> approverUserRuleIds = new List<long>();
			foreach (AggregateDataObject aggregateDataObject4 in _getApprovalUserRuleXApproverIDsForProcessQuery.ExecuteList(dataOperation, new object[] { processID }))
			{
				approvuserrulexapprover userRuleXApprover = aggregateDataObject4.GetDataObject<approvuserrulexapprover>(null);
				approverUserRuleIds.Add(userRuleXApprover.approvuserrulenum);
			}
			foreach (long approvalUserRuleId in approvalUserRuleIds)
			{
				WhereClause whereClause = new WhereClause();
				whereClause.Add(approvaluserrule.Columns.APPROVUSERRULENUM.ColumnName, approvalUserRuleId);
				dataOperation.Delete<approvaluserrule>(whereClause);
			}
			foreach (long approverUserRuleId in approverUserRuleIds)
			{
				WhereClause whereClause2 = new WhereClause();
				whereClause2.Add(approvuserrulexapprover.Columns.APPROVUSERRULENUM.ColumnName, approverUserRuleId);
				dataOperation.Delete<approvuserrulexapprover>(whereClause2);
			}
			WhereClause whereClause3 = new WhereClause();
			whereClause3.Add(approvprocxitemtype.Columns.APPROVALPROCNUM.ColumnName, processID);
			dataOperation.Delete<approvprocxitemtype>(whereClause3);
			whereClause3 = new WhereClause();
			whereClause3.Add(approvprocxusergroup.Columns.APPROVALPROCNUM.ColumnName, processID);
			dataOperation.Delete<approvprocxusergroup>(whereClause3);
			whereClause3 = new WhereClause();
			whereClause3.Add(approvalpath.Columns.APPROVALPROCNUM.ColumnName, processID);
			dataOperation.Delete<approvalpath>(whereClause3);
			// For each level, both the level row and its approver-user links are removed.
			foreach (long approvalLevelId in approvalLevelIds)
			{
				whereClause3 = new WhereClause();
				whereClause3.Add(approvallevel1.Columns.APPROVALLEVELNUM.ColumnName, approvalLevelId);
				dataOperation.Delete<approvallevel1>(whereClause3);
				whereClause3 = new WhereClause();
				whereClause3.Add(approvlevelxapprovuser.Columns.APPROVALLEVELNUM.ColumnName, approvalLevelId);
				dataOperation.Delete<approvlevelxapprovuser>(whereClause3);
			}
			whereClause3 = new WhereClause();
			whereClause3.Add(approvprocxapprovuser.Columns.APPROVALPROCNUM.ColumnName, processID);
			dataOperation.Delete<approvprocxapprovuser>(whereClause3);
			whereClause3 = new WhereClause();
			whereClause3.Add(approvalautopath.Columns.APPROVALPROCNUM.ColumnName, processID);
			dataOperation.Delete<approvalautopath>(whereClause3);
			whereClause3 = new WhereClause();
			whereClause3.Add(approvprocxbusfield.Columns.APPROVALPROCNUM.ColumnName, processID);
			dataOperation.Delete<approvprocxbusfield>(whereClause3);
			whereClause3 = new WhereClause();
			whereClause3.Add(approvalnotification1.Columns.APPROVALPROCNUM.ColumnName, processID);
			dataOperation.Delete<approvalnotification1>(whereClause3);
			// Removes the header, SQL and parameter rows of each configuration the process
			// references.
			foreach (long externalConfigId in externalConfigIds)
			{
				whereClause3 = new WhereClause();
				whereClause3.Add(externalconfigex.Columns.EXTERNALCONFIGNUM.ColumnName, externalConfigId);
				dataOperation.Delete<externalconfigex>(whereClause3);
				whereClause3 = new WhereClause();
				whereClause3.Add(externalconfigsql.Columns.EXTERNALCONFIGNUM.ColumnName, externalConfigId);
				dataOperation.Delete<externalconfigsql>(whereClause3);
				this.DeleteAllApprovalRoleSQLParameters(externalConfigId);
			}
			whereClause3 = new WhereClause();
			whereClause3.Add(approvalrule1.Columns.APPROVALPROCNUM.ColumnName, processID);
			dataOperation.Delete<approvalrule1>(whereClause3);
			// Conditions and their properties are removed using the IDs gathered before
			// approvalrule1 was deleted.
			foreach (long approvalConditionId in approvalConditionIds)
			{
				whereClause3 = new WhereClause();
				whereClause3.Add(approvalcondition.Columns.APPROVALCONDNUM.ColumnName, approvalConditionId);
				dataOperation.Delete<approvalcondition>(whereClause3);
				whereClause3 = new WhereClause();
				whereClause3.Add(approvalconditionprops.Columns.APPROVALCONDNUM.ColumnName, approvalConditionId);
				dataOperation.Delete<approvalconditionprops>(whereClause3);
			}
			// The process row is removed last.
			whereClause3 = new WhereClause();
			whereClause3.Add(approvalprocess.Columns.APPROVALPROCNUM.ColumnName, processID);
			dataOperation.Delete<approvalprocess>(whereClause3);
		}

		/// <summary>
		/// Reports whether another workflow event in the life cycle already uses eventName,
		/// compared case-insensitively under the current culture. Two sets are searched: events
		/// scoped directly to the life cycle, and events scoped to its queues through
		/// _getWFEventsWithNameQuery. An excludeID of 0 checks every event, and a nonzero excludeID
		/// skips that event.
		/// </summary>
		internal bool InWFQueueEventNameInUse(long lifeCycleID, string eventName, long excludeID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(wfevent.Columns.SCOPETYPE.ColumnName, WFEventScopeType.LifeCycle);
			whereClause.Add(wfevent.Columns.SCOPE.ColumnName, lifeCycleID);
			foreach (wfevent wfevent in dataOperation.SelectList<DataObjectList<wfevent>>(whereClause))
			{
				if (excludeID == 0L || wfevent.wfeventnum != excludeID)
				{
					if (string.Equals(eventName, wfevent.wfeventname, StringComparison.CurrentCultureIgnoreCase))
					{
						return true;
					}
				}
			}
			foreach (AggregateDataObject aggregateDataObject in _getWFEventsWithNameQuery.ExecuteList(dataOperation, new object[] { lifeCycleID }))
			{
				wfevent dataObject = aggregateDataObject.GetDataObject<wfevent>(null);
				if (excludeID == 0L || dataObject.wfeventnum != excludeID)
				{
					if (string.Equals(eventName, dataObject.wfeventname, StringComparison.CurrentCultureIgnoreCase))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// A process is in use when a queue property named ApprovalProcessID holds its number as
		/// text, or when at least one workitemapproval1 row refers to it. The second count runs
		/// only when the first is 0.
		/// </summary>
		internal bool IsApprovalProcessInUse(long processID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lcstateprops.Columns.PROPERTYNAME.ColumnName, "ApprovalProcessID");
			whereClause.Add(lcstateprops.Columns.PROPERTYVALUE.ColumnName, Convert.ToString(processID));
			if (dataOperation.SelectCount<lcstateprops>(whereClause) != 0L)
			{
				return true;
			}
			whereClause = new WhereClause();
			whereClause.Add(workitemapproval1.Columns.APPROVALPROCNUM.ColumnName, processID);
			return dataOperation.SelectCount<workitemapproval1>(whereClause) != 0L;
		}

		/// <summary>
		/// Returns portfoliorelnum as read from the object after the insert.
		/// </summary>
		internal long CreatePortfolioRelation(portfoliorelation portfoliorelation)
		{
			base.NewDataOperation().Insert<portfoliorelation>(portfoliorelation);
			return portfoliorelation.portfoliorelnum;
		}

		internal portfoliorelation GetPortfolioRelationDBObject(long id)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(portfoliorelation.Columns.PORTFOLIORELNUM.ColumnName, id);
			return base.NewDataOperation().Select<portfoliorelation>(whereClause);
		}

		/// <summary>
		/// Moves one entry of a task list to toIndex by rewriting its seqnum. The item type selects
		/// the link flag: ACTION uses NORMAL, RULE uses FAILURE and TASK_LIST uses TERMINATORTASK.
		/// Any other type returns without touching the database. Other entries are not shifted, so
		/// callers must renumber them to keep seqnums distinct.
		/// </summary>
		internal void UpdateTaskListTaskSequence(long taskListID, long taskID, RepositoryItemType taskType, long toIndex)
		{
			TaskListxTaskFlags taskListxTaskFlags;
			if (taskType == RepositoryItemType.ACTION)
			{
				taskListxTaskFlags = TaskListxTaskFlags.NORMAL;
			}
			else if (taskType == RepositoryItemType.RULE)
			{
				taskListxTaskFlags = TaskListxTaskFlags.FAILURE;
			}
			else
			{
				if (taskType != RepositoryItemType.TASK_LIST)
				{
					return;
				}
				taskListxTaskFlags = TaskListxTaskFlags.TERMINATORTASK;
			}
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.tasklistxtask.Columns.TASKLISTNUM.ColumnName, taskListID);
			whereClause.Add(FenteLor.tasklistxtask.Columns.TASKNUM.ColumnName, taskID);
			whereClause.Add(FenteLor.tasklistxtask.Columns.FLAGS.ColumnName, taskListxTaskFlags);
			base.NewDataOperation().Update<tasklistxtask>(new tasklistxtask
			{
				seqnum = toIndex
			}, whereClause, new string[] { FenteLor.tasklistxtask.Columns.SEQNUM.ColumnName });
		}

		/// <summary>
		/// Sets elementloc on the FilterRule property whose value is the rule ID's decimal text.
		/// The other entries keep their positions.
		/// </summary>
		internal void UpdateTaskListFilterRuleSequence(long taskListID, long ruleID, long toIndex)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.tasklistprops.Columns.TASKLISTNUM.ColumnName, taskListID);
			whereClause.Add(FenteLor.tasklistprops.Columns.PROPERTYNAME.ColumnName, "FilterRule");
			whereClause.Add(FenteLor.tasklistprops.Columns.PROPERTYVALUE.ColumnName, ruleID.ToString());
			base.NewDataOperation().Update<tasklistprops>(new tasklistprops
			{
				elementloc = toIndex
			}, whereClause, new string[] { FenteLor.tasklistprops.Columns.ELEMENTLOC.ColumnName });
		}

		/// <summary>
		/// Filters by queue alone, so every lcxstate row for the queue gets the new seqnum.
		/// </summary>
		internal void UpdateLifeCycleQueueSequence(long queueID, long toIndex)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.lcxstate.Columns.STATENUM.ColumnName, queueID);
			base.NewDataOperation().Update<lcxstate>(new lcxstate
			{
				seqnum = toIndex
			}, whereClause, new string[] { FenteLor.lcxstate.Columns.SEQNUM.ColumnName });
		}

		/// <summary>
		/// Updates one ad hoc link's seqnum and leaves the other links of the queue unchanged.
		/// </summary>
		internal void UpdateQueueAdHocTaskSequence(long queueID, long adhocTaskID, long toIndex)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.lcstatextasklist.Columns.STATENUM.ColumnName, queueID);
			whereClause.Add(FenteLor.lcstatextasklist.Columns.TASKLISTNUM.ColumnName, adhocTaskID);
			base.NewDataOperation().Update<lcstatextasklist>(new lcstatextasklist
			{
				seqnum = toIndex
			}, whereClause, new string[] { FenteLor.lcstatextasklist.Columns.SEQNUM.ColumnName });
		}

		/// <summary>
		/// Replaces the creator item types of one content type on a life cycle. Rows whose
		/// foldertypenum equals contentType are deleted, then one row is inserted per ID with that
		/// content type.
		/// </summary>
		internal void SetLifeCycle2ContentTypeCreatorIDList(long lifeCycleID, WorkItemType contentType, IEnumerable<long> idList)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(itemtypelc.Columns.LCNUM.ColumnName, lifeCycleID);
			whereClause.Add(itemtypelc.Columns.FOLDERTYPENUM.ColumnName, (long)contentType);
			dataOperation.Delete<itemtypelc>(whereClause);
			foreach (long num in idList)
			{
				itemtypelc itemtypelc = new itemtypelc();
				itemtypelc.lcnum = lifeCycleID;
				itemtypelc.itemtypenum = num;
				itemtypelc.foldertypenum = (long)contentType;
				dataOperation.Insert<itemtypelc>(itemtypelc);
			}
		}

		/// <summary>
		/// Deletes every workitemtypelc row of the life cycle, whatever its type, then inserts one
		/// row per dictionary entry. flags is 1 when the entry's value is true and 0 otherwise.
		/// </summary>
		internal void SetLifeCycle2ContentTypeCreatorIDList_Generic(Dictionary<long, bool> wvObjectCreationDisabledDictionary, long lifeCycleID, WorkItemType contentType)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(workitemtypelc.Columns.LCNUM.ColumnName, lifeCycleID);
			dataOperation.Delete<workitemtypelc>(whereClause);
			foreach (KeyValuePair<long, bool> keyValuePair in wvObjectCreationDisabledDictionary)
			{
				workitemtypelc workitemtypelc = new workitemtypelc();
				workitemtypelc.lcnum = lifeCycleID;
				workitemtypelc.itemtypenum = keyValuePair.Key;
				workitemtypelc.flags = (long)(keyValuePair.Value ? 1 : 0);
				dataOperation.Insert<workitemtypelc>(workitemtypelc);
			}
		}

		/// <summary>
		/// Replaces all workitemtypelc rows of the life cycle with one row per ID. flags keeps the
		/// object's default value.
		/// </summary>
		internal void SetLifeCycle2ContentTypeCreatorIDList_Generic(long lifeCycleID, WorkItemType contentType, IEnumerable<long> idList)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(workitemtypelc.Columns.LCNUM.ColumnName, lifeCycleID);
			dataOperation.Delete<workitemtypelc>(whereClause);
			foreach (long num in idList)
			{
				workitemtypelc workitemtypelc = new workitemtypelc();
				workitemtypelc.lcnum = lifeCycleID;
				workitemtypelc.itemtypenum = num;
				dataOperation.Insert<workitemtypelc>(workitemtypelc);
			}
		}

		/// <summary>
		/// Replaces a system task's document types: every existing row for the task list is
		/// deleted, then one row is inserted per ID.
		/// </summary>
		internal void SetDocumentTypesForSystemTask(long taskListID, IEnumerable<long> idList)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(itemtypextasklist.Columns.TASKLISTNUM.ColumnName, taskListID);
			dataOperation.Delete<itemtypextasklist>(whereClause);
			foreach (long num in idList)
			{
				itemtypextasklist itemtypextasklist = new itemtypextasklist();
				itemtypextasklist.tasklistnum = taskListID;
				itemtypextasklist.itemtypenum = num;
				dataOperation.Insert<itemtypextasklist>(itemtypextasklist);
			}
		}

		/// <summary>
		/// Replaces generic item types. The delete filters by task list only, while each new row
		/// carries contentType.
		/// </summary>
		internal void SetDocumentTypesForSystemTask_Generic(long taskListID, WorkItemType contentType, IEnumerable<long> idList)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(workitemtypextasklist.Columns.TASKLISTNUM.ColumnName, taskListID);
			dataOperation.Delete<workitemtypextasklist>(whereClause);
			foreach (long num in idList)
			{
				workitemtypextasklist workitemtypextasklist = new workitemtypextasklist();
				workitemtypextasklist.tasklistnum = taskListID;
				workitemtypextasklist.itemtypenum = num;
				workitemtypextasklist.wfcontenttype = (long)contentType;
				dataOperation.Insert<workitemtypextasklist>(workitemtypextasklist);
			}
		}

		/// <summary>
		/// Adds a Shortcut property of type 2. No existing Shortcut row is removed first, so
		/// replacing a shortcut needs RemoveTaskListShortcut beforehand to avoid two rows.
		/// </summary>
		internal void SetTaskListShortcut(long taskListID, string shortCut)
		{
			tasklistprops tasklistprops = new tasklistprops();
			tasklistprops.tasklistnum = taskListID;
			tasklistprops.propertyname = "Shortcut";
			tasklistprops.propertytype = 2L;
			tasklistprops.propertyvalue = shortCut;
			base.NewDataOperation().Insert<tasklistprops>(tasklistprops);
		}

		internal void RemoveTaskListShortcut(long taskListID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.tasklistprops.Columns.TASKLISTNUM.ColumnName, taskListID);
			whereClause.Add(FenteLor.tasklistprops.Columns.PROPERTYNAME.ColumnName, "Shortcut");
			base.NewDataOperation().Delete<tasklistprops>(whereClause);
		}

		/// <summary>
		/// Replaces the event's work item types. eventsource is stored on every new row.
		/// </summary>
		internal void SetWorkItemTypesForWorkflowSystemEvent(long eventid, long eventsource, IEnumerable<long> ids)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(workitemtypexwfevent.Columns.WFEVENTNUM.ColumnName, eventid);
			dataOperation.Delete<workitemtypexwfevent>(whereClause);
			foreach (long num in ids)
			{
				workitemtypexwfevent workitemtypexwfevent = new workitemtypexwfevent();
				workitemtypexwfevent.wfeventnum = eventid;
				workitemtypexwfevent.workitemtypenum = num;
				workitemtypexwfevent.wfeventsource = eventsource;
				dataOperation.Insert<workitemtypexwfevent>(workitemtypexwfevent);
			}
		}

		/// <summary>
		/// Overwrites scopetype and scope on the caller's object and resets scopever to 0 before
		/// inserting.
		/// </summary>
		internal void AddGfxStyle(RepositoryItemType scopeType, long scopeID, wfgfxstyle style)
		{
			DataOperation dataOperation = base.NewDataOperation();
			style.scopetype = (long)scopeType;
			style.scope = scopeID;
			style.scopever = 0L;
			dataOperation.Insert<wfgfxstyle>(style);
		}

		/// <summary>
		/// Updates the whole row keyed by styleID; the stylenum on the style object is not used for
		/// the filter.
		/// </summary>
		internal void UpdateGfxStyle(long styleID, wfgfxstyle style)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(wfgfxstyle.Columns.STYLENUM.ColumnName, styleID);
			dataOperation.Update<wfgfxstyle>(style, whereClause);
		}

		/// <summary>
		/// Writes only STYLENUM. DeleteLifeCycleShape later deletes whichever style this column
		/// points at.
		/// </summary>
		internal void UpdateStyleIDOnLifeCycleShape(long shapeID, long styleID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(FenteLor.lifecycleshape.Columns.LCSHAPENUM.ColumnName, shapeID);
			lifecycleshape lifecycleshape = new lifecycleshape();
			lifecycleshape.stylenum = styleID;
			dataOperation.Update<lifecycleshape>(lifecycleshape, whereClause, new string[] { FenteLor.lifecycleshape.Columns.STYLENUM.ColumnName });
		}

		/// <summary>
		/// Replaces the process notifications, where each tuple is (notification ID, interval,
		/// flags). Enabled entries get consecutive seqnums from 0 in input order, and disabled ones
		/// get -1. Example: enabled, disabled, enabled give 0, -1, 1.
		/// </summary>
		internal void SetApprovalProcessNotifications(long processID, IEnumerable<Tuple<long, long, long>> notificationIdAndIntervalList)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(approvalnotification1.Columns.APPROVALPROCNUM.ColumnName, processID);
			dataOperation.Delete<approvalnotification1>(whereClause);
			long num = 0L;
			foreach (Tuple<long, long, long> tuple in notificationIdAndIntervalList)
			{
				bool flag = FlagUtility.IsFlagSet(tuple.Item3, ApprovalNotificationFlags.DISABLED);
				approvalnotification1 approvalnotification = new approvalnotification1
				{
					approvalprocnum = processID,
					notificationtype = 0L,
					notificationid = tuple.Item1
				};
				approvalnotification.seqnum = (flag ? (-1L) : num++);
				approvalnotification.interval = tuple.Item2;
				approvalnotification.flags = tuple.Item3;
				dataOperation.Insert<approvalnotification1>(approvalnotification);
			}
		}

		/// <summary>
		/// Deletes the event's work item type links, then its task list through compiled SQL that
		/// reads wfevent.tasklistnum, then the event row and its comments. The task-list delete has
		/// to run while the wfevent row still exists, because its subquery finds the task list
		/// through that row.
		/// </summary>
		internal void DeleteWorkflowEvent(long eventid)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(workitemtypexwfevent.Columns.WFEVENTNUM.ColumnName, eventid);
			dataOperation.Delete<workitemtypexwfevent>(whereClause);
			dataOperation.ExecuteNonQuery(_deleteEventTasklist, new object[] { eventid });
			whereClause = new WhereClause();
			whereClause.Add(wfevent.Columns.WFEVENTNUM.ColumnName, eventid);
			dataOperation.Delete<wfevent>(whereClause);
			dataOperation.Delete<wfeventprops>(whereClause);
			whereClause = new WhereClause();
			whereClause.Add(workitemtypexwfevent.Columns.WFEVENTNUM.ColumnName, eventid);
			dataOperation.Delete<workitemtypexwfevent>(whereClause);
			this.DeleteObjectComment(eventid, ObjectCommentsObjectType.WF_TaskEvent);
		}

		/// <summary>
		/// Scans the life cycle's properties for the first one whose name starts with
		/// LCEventTypeID_ and whose value equals the event ID text, ignoring case. It deletes that
		/// property by name and stops, so any further matching properties remain.
		/// </summary>
		internal void RemoveWorkflowEventFromLifeCycle(long eventid, long lcID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			string text = Convert.ToString(eventid);
			whereClause.Add(lifecycleprops.Columns.LCNUM.ColumnName, lcID);
			foreach (lifecycleprops lifecycleprops in dataOperation.SelectList<DataObjectList<lifecycleprops>>(whereClause))
			{
				if (lifecycleprops.propertyname.StartsWith("LCEventTypeID_") && string.Compare(lifecycleprops.propertyvalue, text, true) == 0)
				{
					this.DeleteLifeCycleProperty(lcID, lifecycleprops.propertyname);
					break;
				}
			}
		}

		/// <summary>
		/// Queue counterpart of RemoveWorkflowEventFromLifeCycle. It uses the QueueEventTypeID_
		/// prefix and removes only the first match.
		/// </summary>
		internal void RemoveWorkflowEventFromQueue(long eventid, long queueID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			string text = Convert.ToString(eventid);
			whereClause.Add(lcstateprops.Columns.STATENUM.ColumnName, queueID);
			foreach (lcstateprops lcstateprops in dataOperation.SelectList<DataObjectList<lcstateprops>>(whereClause))
			{
				if (lcstateprops.propertyname.StartsWith("QueueEventTypeID_") && string.Compare(lcstateprops.propertyvalue, text, true) == 0)
				{
					this.DeleteQueueProperty(queueID, lcstateprops.propertyname);
					break;
				}
			}
		}

		internal void DeleteQueueProperty(long queueID, string name)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lcstateprops.Columns.STATENUM.ColumnName, queueID);
			whereClause.Add(lcstateprops.Columns.PROPERTYNAME.ColumnName, name);
			dataOperation.Delete<lcstateprops>(whereClause);
		}

		internal void DeleteLifeCycleProperty(long lcID, string name)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lifecycleprops.Columns.LCNUM.ColumnName, lcID);
			whereClause.Add(lifecycleprops.Columns.PROPERTYNAME.ColumnName, name);
			dataOperation.Delete<lifecycleprops>(whereClause);
		}

		/// <summary>
		/// Clears the INETLUPASS flag, the stored password, the encryption type and obuniqueid, and
		/// writes only those four columns. A missing life cycle does nothing.
		/// </summary>
		internal void RemoveLifeCycleConfigurationLockingPassword(long lifeCycleID)
		{
			lifecycle dataObjectByID = this.GetDataObjectByID<lifecycle>(lifecycle.Columns.LCNUM.ColumnName, lifeCycleID);
			if (dataObjectByID != null)
			{
				dataObjectByID.flags = FlagUtility.SetFlag<LifeCycleFlags>(dataObjectByID.flags, LifeCycleFlags.INETLUPASS, false);
				dataObjectByID.encryptedpassword = string.Empty;
				dataObjectByID.encryptiontype = 0L;
				dataObjectByID.obuniqueid = 0L;
				WhereClause whereClause = new WhereClause();
				whereClause.Add(lifecycle.Columns.LCNUM.ColumnName, lifeCycleID);
				base.NewDataOperation().Update<lifecycle>(dataObjectByID, whereClause, new string[]
				{
					lifecycle.Columns.FLAGS.ColumnName,
					lifecycle.Columns.ENCRYPTEDPASSWORD.ColumnName,
					lifecycle.Columns.ENCRYPTIONTYPE.ColumnName,
					lifecycle.Columns.OBUNIQUEID.ColumnName
				});
			}
		}

		/// <summary>
		/// Sets the flag and stores the given password, encryption type and unique ID as supplied,
		/// with no transformation in this method. A missing life cycle does nothing.
		/// </summary>
		internal void SetLifeCycleConfigurationLockingPassword(long lifeCycleID, string password, long encryptiontype, long uniqueid)
		{
			lifecycle dataObjectByID = this.GetDataObjectByID<lifecycle>(lifecycle.Columns.LCNUM.ColumnName, lifeCycleID);
			if (dataObjectByID != null)
			{
				dataObjectByID.flags = FlagUtility.SetFlag<LifeCycleFlags>(dataObjectByID.flags, LifeCycleFlags.INETLUPASS, true);
				dataObjectByID.encryptedpassword = password;
				dataObjectByID.encryptiontype = encryptiontype;
				dataObjectByID.obuniqueid = uniqueid;
				WhereClause whereClause = new WhereClause();
				whereClause.Add(lifecycle.Columns.LCNUM.ColumnName, lifeCycleID);
				base.NewDataOperation().Update<lifecycle>(dataObjectByID, whereClause, new string[]
				{
					lifecycle.Columns.FLAGS.ColumnName,
					lifecycle.Columns.ENCRYPTEDPASSWORD.ColumnName,
					lifecycle.Columns.ENCRYPTIONTYPE.ColumnName,
					lifecycle.Columns.OBUNIQUEID.ColumnName
				});
			}
		}

		/// <summary>
		/// Removes both the generic (workitemtypelc) and the document (itemtypelc) type
		/// associations of the life cycle.
		/// </summary>
		internal void RemoveAllContentTypeAssociations(long lifeCycleID)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(workitemtypelc.Columns.LCNUM.ColumnName, lifeCycleID);
			dataOperation.Delete<workitemtypelc>(whereClause);
			whereClause = new WhereClause();
			whereClause.Add(itemtypelc.Columns.LCNUM.ColumnName, lifeCycleID);
			dataOperation.Delete<itemtypelc>(whereClause);
		}

		/// <summary>
		/// Rewrites life cycle and queue IDs that actions and action properties refer to, using
		/// oldId2NewId, whose keys pair an item type with an old database ID. Actions scoped to
		/// ignoreItemsInLifeCycleID are skipped, and their numbers are remembered so their
		/// properties are skipped too, which requires the action pass to finish first. Returns true
		/// if any row was written.
		/// </summary>
		internal bool UpdateReferencesInActions(long ignoreItemsInLifeCycleID, Dictionary<ItemID, ItemID> oldId2NewId)
		{
			bool anyRowUpdated = false;
			DataOperation dataOperation = base.NewDataOperation();
			HashSet<long> skippedActionNums = new HashSet<long>();
			IEnumerable<action> enumerable = _getAllActionsQuery.ExecuteList<action>(dataOperation, Array.Empty<object>());
			foreach (action action in enumerable)
			{
				if (action.scope == ignoreItemsInLifeCycleID)
				{
					skippedActionNums.Add(action.actionnum);
				}
				else
				{
					bool actionChanged = false;
					ActionType actionType = (ActionType)action.actiontype;
					// Action types in this set keep a life cycle in lcnum. 128 is compared as a
					// raw code next to the named types.
					if (actionType == ActionType.CHANGE_LIFE_CYCLE || actionType == ActionType.START_LIFE_CYCLE || actionType == ActionType.UNMAP_FROM_FOLDER || actionType == ActionType.DELETE_FROM_FOLDER || actionType == ActionType.STOP_LIFE_CYCLE || actionType == ActionType.TERMINATE_LIFE_CYCLE || action.actiontype == 128L)
					{
						ItemID lifeCycleID;
						if (oldId2NewId.TryGetValue(new ItemID(RepositoryItemType.LIFE_CYCLE, action.lcnum), out lifeCycleID))
						{
							action.lcnum = lifeCycleID.DatabaseID;
							actionChanged = true;
						}
					}
					// These types keep a source queue in statenumfrom. 154 is compared as a raw
					// code.
					if (action.actiontype == 154L || actionType == ActionType.ADHOCACTION_MOVE || actionType == ActionType.ADD_TASK_TO_FOLDER)
					{
						ItemID fromQueueID;
						if (oldId2NewId.TryGetValue(new ItemID(RepositoryItemType.LIFE_CYCLE_STATE, action.statenumfrom), out fromQueueID))
						{
							action.statenumfrom = fromQueueID.DatabaseID;
							actionChanged = true;
						}
					}
					// These types keep a destination queue in statenumto. A type can belong to
					// several sets, so more than one column may be remapped.
					if (actionType == ActionType.CHANGE_LIFE_CYCLE || actionType == ActionType.START_LIFE_CYCLE || actionType == ActionType.ADHOCACTION_MOVE || actionType == ActionType.ADD_TASK_TO_FOLDER || actionType == ActionType.TASKLIST_CONTENT_ACTION)
					{
						ItemID toQueueID;
						if (oldId2NewId.TryGetValue(new ItemID(RepositoryItemType.LIFE_CYCLE_STATE, action.statenumto), out toQueueID))
						{
							action.statenumto = toQueueID.DatabaseID;
							actionChanged = true;
						}
					}
					if (actionChanged)
					{
						WhereClause whereClause = new WhereClause();
						whereClause.Add(action.Columns.ACTIONNUM.ColumnName, action.actionnum);
						// All three reference columns are written together, and the unchanged ones
						// are written back with their current values.
						dataOperation.Update<action>(action, whereClause, new string[]
						{
							action.Columns.STATENUMFROM.ColumnName,
							action.Columns.STATENUMTO.ColumnName,
							action.Columns.LCNUM.ColumnName
						});
						anyRowUpdated = true;
					}
				}
			}
			IEnumerable<actionprops> enumerable2 = _getAllActionPropsQuery.ExecuteList<actionprops>(dataOperation, Array.Empty<object>());
			foreach (actionprops actionprops in enumerable2)
			{
				long referencedId;
				if (!skippedActionNums.Contains(actionprops.actionnum))
				{
					// Property values that are not whole numbers cannot be references and are left
					// alone.
					if (long.TryParse(actionprops.propertyvalue, out referencedId))
					{
						bool propertyChanged = false;
						// With AP_PROPTYPE set, propertytype says what the number refers to;
						// otherwise the property name decides. Example: value "42" typed
						// LIFE_CYCLE_STATE, with a map entry from (LIFE_CYCLE_STATE, 42) to an ID
						// with DatabaseID 97, becomes "97".
						if (FlagUtility.IsFlagSet(actionprops.flags, ActionPropsFlags.AP_PROPTYPE))
						{
							RepositoryItemType repositoryItemType = (RepositoryItemType)actionprops.propertytype;
							ItemID itemID;
							if (repositoryItemType == RepositoryItemType.LIFE_CYCLE)
							{
								if (oldId2NewId.TryGetValue(new ItemID(RepositoryItemType.LIFE_CYCLE, referencedId), out itemID))
								{
									actionprops.propertyvalue = Convert.ToString(itemID.DatabaseID);
									propertyChanged = true;
								}
							}
							else
							{
								ItemID itemID2;
								if (repositoryItemType == RepositoryItemType.LIFE_CYCLE_STATE && oldId2NewId.TryGetValue(new ItemID(RepositoryItemType.LIFE_CYCLE_STATE, referencedId), out itemID2))
								{
									actionprops.propertyvalue = Convert.ToString(itemID2.DatabaseID);
									propertyChanged = true;
								}
							}
						}
						else if (string.Equals(actionprops.propertyname, "LifeCycleSelected%d", StringComparison.Ordinal))
						{
							ItemID itemID3;
							if (oldId2NewId.TryGetValue(new ItemID(RepositoryItemType.LIFE_CYCLE, referencedId), out itemID3))
							{
								actionprops.propertyvalue = Convert.ToString(itemID3.DatabaseID);
								propertyChanged = true;
							}
						}
						else if (string.Equals(actionprops.propertyname, "StateNum", StringComparison.Ordinal) || string.Equals(actionprops.propertyname, "DefaultQueueID", StringComparison.Ordinal) || string.Equals(actionprops.propertyname, "ErrorQueueID", StringComparison.Ordinal) || string.Equals(actionprops.propertyname, "ApprovedQueueID", StringComparison.Ordinal) || string.Equals(actionprops.propertyname, "RejectedQueueID", StringComparison.Ordinal) || string.Equals(actionprops.propertyname, "DefaultDestinationQueueID", StringComparison.Ordinal) || string.Equals(actionprops.propertyname, "AutoApprovedQueueID", StringComparison.Ordinal) || actionprops.propertyname.ToUpperInvariant().StartsWith("QUEUE"))
						{
							// Queue-valued names are matched ordinally, along with any name that
							// starts with QUEUE in any letter case, which the ToUpperInvariant
							// test covers.
							ItemID itemID4;
							if (oldId2NewId.TryGetValue(new ItemID(RepositoryItemType.LIFE_CYCLE_STATE, referencedId), out itemID4))
							{
								actionprops.propertyvalue = Convert.ToString(itemID4.DatabaseID);
								propertyChanged = true;
							}
						}
						if (propertyChanged)
						{
							// Rows are matched by action number and property name, so a property
							// name is expected to be unique within an action.
							WhereClause whereClause = new WhereClause();
							whereClause.Add(actionprops.Columns.ACTIONNUM.ColumnName, actionprops.actionnum);
							whereClause.Add(actionprops.Columns.PROPERTYNAME.ColumnName, actionprops.propertyname);
							dataOperation.Update<actionprops>(actionprops, whereClause, new string[] { actionprops.Columns.PROPERTYVALUE.ColumnName });
							anyRowUpdated = true;
						}
					}
				}
			}
			return anyRowUpdated;
		}

		/// <summary>
		/// Applies the same two-pass remapping as UpdateReferencesInActions to rules and rule
		/// properties. ruletable.statenum is a single column whose meaning depends on the rule
		/// type: the first list of type codes maps it as a life cycle, the second as a queue, and
		/// other types leave it unchanged.
		/// </summary>
		internal bool UpdateReferencesInRules(long ignoreItemsInLifeCycleID, Dictionary<ItemID, ItemID> oldId2NewId)
		{
			bool anyRowUpdated = false;
			DataOperation dataOperation = base.NewDataOperation();
			HashSet<long> skippedRuleNums = new HashSet<long>();
			foreach (ruletable ruletable in _getAllRulesQuery.ExecuteList<ruletable>(dataOperation, Array.Empty<object>()))
			{
				if (ruletable.scope == ignoreItemsInLifeCycleID)
				{
					skippedRuleNums.Add(ruletable.rulenum);
				}
				else
				{
					bool ruleChanged = false;
					long ruleType = ruletable.ruletype;
					if (ruleType == 37L || ruleType == 38L || ruleType == 34L || ruleType == 29L || ruleType == 54L || ruleType == 55L)
					{
						ItemID itemID;
						if (oldId2NewId.TryGetValue(new ItemID(RepositoryItemType.LIFE_CYCLE, ruletable.statenum), out itemID))
						{
							ruletable.statenum = itemID.DatabaseID;
							ruleChanged = true;
						}
					}
					if (ruleType == 44L || ruleType == 39L || ruleType == 40L || ruleType == 35L || ruleType == 36L || ruleType == 33L || ruleType == 15L)
					{
						ItemID itemID2;
						if (oldId2NewId.TryGetValue(new ItemID(RepositoryItemType.LIFE_CYCLE_STATE, ruletable.statenum), out itemID2))
						{
							ruletable.statenum = itemID2.DatabaseID;
							ruleChanged = true;
						}
					}
					if (ruleChanged)
					{
						WhereClause whereClause = new WhereClause();
						whereClause.Add(ruletable.Columns.RULENUM.ColumnName, ruletable.rulenum);
						dataOperation.Update<ruletable>(ruletable, whereClause, new string[] { ruletable.Columns.STATENUM.ColumnName });
						anyRowUpdated = true;
					}
				}
			}
			// Rule properties follow the same flag and name rules as action properties, including
			// the use of ActionPropsFlags.AP_PROPTYPE for the typed case.
			foreach (ruleprops ruleprops in _getAllRulePropsQuery.ExecuteList<ruleprops>(dataOperation, Array.Empty<object>()))
			{
				long referencedId;
				if (!skippedRuleNums.Contains(ruleprops.rulenum))
				{
					if (long.TryParse(ruleprops.propertyvalue, out referencedId))
					{
						bool propertyChanged = false;
						if (FlagUtility.IsFlagSet(ruleprops.flags, ActionPropsFlags.AP_PROPTYPE))
						{
							RepositoryItemType repositoryItemType = (RepositoryItemType)ruleprops.propertytype;
							ItemID itemID5;
							if (repositoryItemType == RepositoryItemType.LIFE_CYCLE)
							{
								if (oldId2NewId.TryGetValue(new ItemID(RepositoryItemType.LIFE_CYCLE, referencedId), out itemID5))
								{
									ruleprops.propertyvalue = Convert.ToString(itemID5.DatabaseID);
									propertyChanged = true;
								}
							}
							else
							{
								ItemID itemID6;
								if (repositoryItemType == RepositoryItemType.LIFE_CYCLE_STATE && oldId2NewId.TryGetValue(new ItemID(RepositoryItemType.LIFE_CYCLE_STATE, referencedId), out itemID6))
								{
									ruleprops.propertyvalue = Convert.ToString(itemID6.DatabaseID);
									propertyChanged = true;
								}
							}
						}
						else if (string.Equals(ruleprops.propertyname, "LifeCycleSelected%d", StringComparison.Ordinal))
						{
							ItemID itemID7;
							if (oldId2NewId.TryGetValue(new ItemID(RepositoryItemType.LIFE_CYCLE, referencedId), out itemID7))
							{
								ruleprops.propertyvalue = Convert.ToString(itemID7.DatabaseID);
								propertyChanged = true;
							}
						}
						else if (string.Equals(ruleprops.propertyname, "StateNum", StringComparison.Ordinal) || string.Equals(ruleprops.propertyname, "DefaultQueueID", StringComparison.Ordinal) || string.Equals(ruleprops.propertyname, "ErrorQueueID", StringComparison.Ordinal) || string.Equals(ruleprops.propertyname, "ApprovedQueueID", StringComparison.Ordinal) || string.Equals(ruleprops.propertyname, "RejectedQueueID", StringComparison.Ordinal) || string.Equals(ruleprops.propertyname, "DefaultDestinationQueueID", StringComparison.Ordinal) || string.Equals(ruleprops.propertyname, "AutoApprovedQueueID", StringComparison.Ordinal) || ruleprops.propertyname.ToUpperInvariant().StartsWith("QUEUE"))
						{
							ItemID itemID8;
							if (oldId2NewId.TryGetValue(new ItemID(RepositoryItemType.LIFE_CYCLE_STATE, referencedId), out itemID8))
							{
								ruleprops.propertyvalue = Convert.ToString(itemID8.DatabaseID);
								propertyChanged = true;
							}
						}
						if (propertyChanged)
						{
							WhereClause whereClause = new WhereClause();
							whereClause.Add(ruleprops.Columns.RULENUM.ColumnName, ruleprops.rulenum);
							whereClause.Add(ruleprops.Columns.PROPERTYNAME.ColumnName, ruleprops.propertyname);
							dataOperation.Update<ruleprops>(ruleprops, whereClause, new string[] { ruleprops.Columns.PROPERTYVALUE.ColumnName });
							anyRowUpdated = true;
						}
					}
				}
			}
			return anyRowUpdated;
		}

		/// <summary>
		/// Finds the event whose tasklistnum equals taskID. Returns false, with wfEvent null, when
		/// there is none.
		/// </summary>
		internal bool TryGetEventForEventTask(long taskID, out wfevent wfEvent)
		{
			IQuery query = ((IEndOfQuery)((IWhere)Select.From<wfevent>(null)).Where.Column(wfevent.Columns.TASKLISTNUM).Equals.Value).EndQuery;
			DataOperation dataOperation = base.NewDataOperation();
			wfEvent = query.Execute<wfevent>(dataOperation, new object[] { taskID });
			return wfEvent != null;
		}

		/// <summary>
		/// This is a lazy iterator, so the query runs on the first MoveNext and only rows with
		/// SYSTEMTASKLIST set are yielded. The objects carry only tasklistnum, flags and
		/// wfcontenttype.
		/// </summary>
		public IEnumerable<tasklist> GetSystemTasksWithContentType()
		{
			DataOperation dataOperation = base.NewDataOperation();
			foreach (tasklist tasklist in _getTaskListFlagsAndContentTypeQuery.ExecuteList<tasklist>(dataOperation, Array.Empty<object>()))
			{
				if (FlagUtility.IsFlagSet(tasklist.flags, TaskListFlags.SYSTEMTASKLIST))
				{
					yield return tasklist;
				}
			}
		}

		/// <summary>
		/// Only ever raises configversion, because the filter requires the stored value to be
		/// lower. Example: stored 7 and new 9 gives 9, while new 5 or 7 leaves the row unchanged.
		/// </summary>
		public void UpdateLifeCycleConfigVersion(long lifecycleId, long configVersion)
		{
			DataOperation dataOperation = base.NewDataOperation();
			WhereClause whereClause = new WhereClause();
			whereClause.Add(lifecycle.Columns.LCNUM.ColumnName, lifecycleId);
			whereClause.Add(lifecycle.Columns.CONFIGVERSION.ColumnName, configVersion, Operator.LessThan);
			dataOperation.Update<lifecycle>(new lifecycle
			{
				configversion = configVersion
			}, whereClause, new string[] { lifecycle.Columns.CONFIGVERSION.ColumnName });
		}

		/// <summary>
		/// Finds a scheduler task's life cycle: wfschedulertask joins lctimer on timernum and the
		/// timer's scope is returned. lifeCycleID is 0 whenever the method returns false.
		/// </summary>
		public bool TryGetLifeCycleIDForTask(long taskID, out long lifeCycleID)
		{
			Guard.VerifyArgumentGreaterThanZero(taskID, "taskID");
			lifeCycleID = 0L;
			DataOperation dataOperation = base.NewDataOperation();
			AggregateDataObject aggregateDataObject = _getLifeCycleIDForTaskIdQuery.Execute(dataOperation, new object[] { taskID });
			if (aggregateDataObject == null)
			{
				return false;
			}
			lctimer dataObject = aggregateDataObject.GetDataObject<lctimer>(null);
			if (dataObject == null)
			{
				return false;
			}
			lifeCycleID = dataObject.scope;
			return true;
		}

		/// <summary>
		/// Reads the systemtableex row, sets or clears four bits from the options, and writes all
		/// three flag words back. The reindex bit is stored inverted: AlwaysInitWFOnReindex true
		/// clears WF_ALWAYS_INITIALIZE, which matches GetWorkflowOptionsFromSystemTableEx.
		/// </summary>
		public void UpdateWFOptionsInSystemTableEx(WorkflowOptions workflowOptions)
		{
			DatabaseContext databaseContext = new DatabaseContext(base.DataSourceName);
			systemtableex dataObject = databaseContext.Execute(_getSystemTableExQuery, Array.Empty<object>()).FirstOrDefault<AggregateDataObject>().GetDataObject<systemtableex>(null);
			long newFlags = FlagUtility.SetFlag<SystemExFlags>(dataObject.flags, SystemExFlags.USEWFSECOVERRIDECONFIGRIGHTS, workflowOptions.UseWFConfigRights);
			newFlags = FlagUtility.SetFlag<SystemExFlags>(newFlags, SystemExFlags.ALWAYS_INIT_WF_ON_IMPORT, workflowOptions.AlwaysInitWFOnImport);
			long newFlags2 = FlagUtility.SetFlag<SystemExFlags2>(dataObject.flags2, SystemExFlags2.WF_ALWAYS_INITIALIZE, !workflowOptions.AlwaysInitWFOnReindex);
			long newFlags3 = FlagUtility.SetFlag<SystemExFlags3>(dataObject.flags3, SystemExFlags3.WF_SUPPRESS_AUTOFILL_DURING_INIT, workflowOptions.SuppressAutofillInReindex);
			// _updateSystemTableExQuery has no WHERE clause, so the values go to every
			// systemtableex row. The parameters are flags, flags2 and flags3, in that order.
			databaseContext.Execute(_updateSystemTableExQuery, new object[] { newFlags, newFlags2, newFlags3 });
		}

		/// <summary>
		/// Reads the same four bits, with the reindex option inverted to match the setter.
		/// </summary>
		public WorkflowOptions GetWorkflowOptionsFromSystemTableEx()
		{
			DatabaseContext databaseContext = new DatabaseContext(base.DataSourceName);
			systemtableex dataObject = databaseContext.Execute(_getSystemTableExQuery, Array.Empty<object>()).FirstOrDefault<AggregateDataObject>().GetDataObject<systemtableex>(null);
			return new WorkflowOptions
			{
				UseWFConfigRights = FlagUtility.IsFlagSet(dataObject.flags, SystemExFlags.USEWFSECOVERRIDECONFIGRIGHTS),
				AlwaysInitWFOnImport = FlagUtility.IsFlagSet(dataObject.flags, SystemExFlags.ALWAYS_INIT_WF_ON_IMPORT),
				AlwaysInitWFOnReindex = !FlagUtility.IsFlagSet(dataObject.flags2, SystemExFlags2.WF_ALWAYS_INITIALIZE),
				SuppressAutofillInReindex = FlagUtility.IsFlagSet(dataObject.flags3, SystemExFlags3.WF_SUPPRESS_AUTOFILL_DURING_INIT)
			};
		}

		/// <summary>
		/// Shared by all instances. Its single positional parameter is the portfolio type number.
		/// </summary>
		public static readonly IModifierQuery<portfoliotype> _deletePortfolioType = ((IEndOfModifier<portfoliotype>
			)((IModifierColumn<portfoliotype>)Meldanix.Data.Delete<portfoliotype>.Where).Column(portfoliotype.Columns
			.PORTFOLIOTYPENUM).Equals.Value).EndQuery;

		/// <summary>
		/// Removes a portfolio type's relation links and runs before _deletePortfolioType.
		/// </summary>
		public static readonly IModifierQuery<portfolioxrelations> _deletePortfolioTypeRelationLinks = ((IEndOfModifier
			<portfolioxrelations>)((IModifierColumn<portfolioxrelations>)Meldanix.Data.Delete<portfolioxrelations>.Where).Column(
			portfolioxrelations.Columns.PORTFOLIOTYPENUM).Equals.Value).EndQuery;

		/// <summary>
		/// Parameters are statenum, assignment type, then an InClauseList of assignment numbers.
		/// </summary>
		private static readonly IModifierQuery<lcstatexassignment> _deleteUserAssignmentLinks =
			((IEndOfModifier<lcstatexassignment>)((IModifierColumn<lcstatexassignment>)((IModifierColumn<lcstatexassignment>)((IModifierColumn<lcstatexassignment>)Meldanix.Data.Delete<
				lcstatexassignment>.Where).Column(lcstatexassignment.Columns.STATENUM).Equals.Value
				.And).Column(lcstatexassignment.Columns.ASSIGNMENTTYPE).Equals.Value.And).Column(
				lcstatexassignment.Columns.ASSIGNMENTNUM).In.Values).EndQuery;

		/// <summary>
		/// Same three parameters as _deleteUserAssignmentLinks, applied to work item assignments.
		/// </summary>
		private static readonly IModifierQuery<workitemlcxassignment> _deleteWorkItemAssignmentLinks =
			((IEndOfModifier<workitemlcxassignment>)((IModifierColumn<workitemlcxassignment>)((IModifierColumn<workitemlcxassignment>)((IModifierColumn<workitemlcxassignment>)Meldanix.Data.Delete<
				workitemlcxassignment>.Where).Column(workitemlcxassignment.Columns.STATENUM).Equals
				.Value.And).Column(workitemlcxassignment.Columns.ASSIGNMENTTYPE).Equals.Value.And)
				.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM).In.Values).EndQuery;

		/// <summary>
		/// An UPDATE that sets itemlc.assignedtouser to 0 for items in the queue whose
		/// assignedtouser is in the list. Parameters are statenum, then the InClauseList.
		/// </summary>
		private static readonly IModifierQuery<itemlc> _deleteItemLcUsers =
			((IEndOfModifier<itemlc>)((IModifierColumn<itemlc>)((IModifierColumn<itemlc>)((IUpdateConnectorWhere<
				itemlc>)((IUpdateConstantValue<itemlc>)Meldanix.Data.Update<itemlc>.Set.Column(FenteLor.itemlc.Columns.ASSIGNEDTOUSER).Equals).ConstantValue(0)).Where).Column(FenteLor.itemlc.Columns.STATENUM).Equals
				.Value.And).Column(FenteLor.itemlc.Columns.ASSIGNEDTOUSER).In.Values).EndQuery;

		/// <summary>
		/// An UPDATE that sets itemlc.assignedtogroup to 0 for items in the queue whose
		/// assignedtogroup is in the list.
		/// </summary>
		private static readonly IModifierQuery<itemlc> _deleteItemLcUserGroups =
			((IEndOfModifier<itemlc>)((IModifierColumn<itemlc>)((IModifierColumn<itemlc>)((IUpdateConnectorWhere<
				itemlc>)((IUpdateConstantValue<itemlc>)Meldanix.Data.Update<itemlc>.Set.Column(FenteLor.itemlc.Columns.ASSIGNEDTOGROUP).Equals).ConstantValue(0)).Where).Column(FenteLor.itemlc.Columns.STATENUM).Equals
				.Value.And).Column(FenteLor.itemlc.Columns.ASSIGNEDTOGROUP).In.Values).EndQuery;

		/// <summary>
		/// Deletes lcstatexuser rows of the queue whose usernum is in the list.
		/// </summary>
		private static readonly IModifierQuery<lcstatexuser> _deleteLcStateLoadBalanceUserLinks =
			((IEndOfModifier<lcstatexuser>)((IModifierColumn<lcstatexuser>)((IModifierColumn<lcstatexuser>)Meldanix.Data.Delete<
				lcstatexuser>.Where).Column(lcstatexuser.Columns.STATENUM).Equals.Value.And).Column(
				lcstatexuser.Columns.USERNUM).In.Values).EndQuery;

		/// <summary>
		/// Deletes itemlcxuser rows of the queue whose USERNUM is in the list.
		/// </summary>
		private static readonly IModifierQuery<itemlcxuser> _deleteAssignedToUserLink =
			((IEndOfModifier<itemlcxuser>)((IModifierColumn<itemlcxuser>)((IModifierColumn<itemlcxuser>)Meldanix.Data.Delete<
				itemlcxuser>.Where).Column(itemlcxuser.Columns.STATENUM).Equals.Value.And).Column(
				itemlcxuser.Columns.USERNUM).In.Values).EndQuery;

		/// <summary>
		/// Deletes itemlcxuser rows of the queue whose USERGROUPNUM is in the list.
		/// </summary>
		private static readonly IModifierQuery<itemlcxuser> _deleteAssignedToUserGroupLink =
			((IEndOfModifier<itemlcxuser>)((IModifierColumn<itemlcxuser>)((IModifierColumn<itemlcxuser>)Meldanix.Data.Delete<
				itemlcxuser>.Where).Column(itemlcxuser.Columns.STATENUM).Equals.Value.And).Column(
				itemlcxuser.Columns.USERGROUPNUM).In.Values).EndQuery;

		/// <summary>
		/// Deletes itemlcxuser rows of the queue whose ROLENUM is in the list.
		/// </summary>
		private static readonly IModifierQuery<itemlcxuser> _deleteAssignedToUserRoleLink =
			((IEndOfModifier<itemlcxuser>)((IModifierColumn<itemlcxuser>)((IModifierColumn<itemlcxuser>)Meldanix.Data.Delete<
				itemlcxuser>.Where).Column(itemlcxuser.Columns.STATENUM).Equals.Value.And).Column(
				itemlcxuser.Columns.ROLENUM).In.Values).EndQuery;

		/// <summary>
		/// Joins externalconfigsql to externalconfigex on externalconfignum, restricted to config
		/// type 1. Its only parameter is the configuration number.
		/// </summary>
		private static readonly IQuery _getExternalSqlConfigById =
			((IEndOfQuery)((IWhereConnector)((IWhereConstantValue)((IWhere)((IJoinColumn<IPostRHSJoin>)((IJoinColumn
					<IJoinOperator>)Select.From<externalconfigsql>(null)
				.InnerJoin<externalconfigex>(null).On).Column(externalconfigex.Columns.EXTERNALCONFIGNUM).Equals).Column(externalconfigsql.Columns.EXTERNALCONFIGNUM)).Where
				.Column(externalconfigex.Columns.CONFIGTYPE).Equals).ConstantValue(1L)).And.Column(
				externalconfigex.Columns.EXTERNALCONFIGNUM).Equals.Value).EndQuery;

		/// <summary>
		/// The same join and type restriction with no number filter, so it returns all type-1
		/// configurations.
		/// </summary>
		private static readonly IQuery _getAllExternalSqlConfig =
			((IEndOfQuery)((IWhereConstantValue)((IWhere)((IJoinColumn<IPostRHSJoin>)((IJoinColumn
					<IJoinOperator>)Select.From<externalconfigsql>(null)
				.InnerJoin<externalconfigex>(null).On).Column(externalconfigex.Columns.EXTERNALCONFIGNUM).Equals).Column(externalconfigsql.Columns.EXTERNALCONFIGNUM)).Where
				.Column(externalconfigex.Columns.CONFIGTYPE).Equals).ConstantValue(1L)).EndQuery;

		/// <summary>
		/// Selects only statenum, seqnum, tasklistnum and flags, with no filter, so every
		/// queue-to-task-list link is read.
		/// </summary>
		private static readonly IQuery _getQueueTaskLists =
			((IEndOfQuery)((IJoinColumn<IPostRHSJoin>)((IJoinColumn<IJoinOperator>)Select.Columns(
					FenteLor.lcstatextasklist.Columns.STATENUM, FenteLor.lcstatextasklist.Columns.SEQNUM, tasklist.Columns.TASKLISTNUM,
					tasklist.Columns.FLAGS).From<lcstatextasklist>(null).InnerJoin<tasklist>(null).On)
				.Column(FenteLor.lcstatextasklist.Columns.TASKLISTNUM).Equals).Column(tasklist.Columns.TASKLISTNUM)).EndQuery;

		/// <summary>
		/// Reads all timer columns plus the linking statenum for every queue-timer link.
		/// </summary>
		private static readonly IQuery _getQueueTimers =
			((IEndOfQuery)((IJoinColumn<IPostRHSJoin>)((IJoinColumn<IJoinOperator>)Select.Columns(
					lcstatextimer.Columns.STATENUM, lctimer.Columns.All).From<lcstatextimer>(null).InnerJoin<lctimer>(
					null).On).Column(lcstatextimer.Columns.TIMERNUM).Equals).Column(lctimer.Columns.TIMERNUM)).EndQuery;

		/// <summary>
		/// Reads only queuetype. The parameter is statenum.
		/// </summary>
		private static readonly IQuery _getQueueQueueTypeFlags =
			((IEndOfQuery)((IWhere)Select.Columns(lcstate.Columns.QUEUETYPE).From<lcstate>(null)).Where.Column(
				lcstate.Columns.STATENUM).Equals.Value).EndQuery;

		/// <summary>
		/// Parameters are statenum, then usernum.
		/// </summary>
		private static readonly IQuery _userIsLbMemberOfQueueQuery =
			((IEndOfQuery)((IWhereConnector)((IWhere)Select.From<lcstatexuser>(null)).Where.Column(
				lcstatexuser.Columns.STATENUM).Equals.Value).And.Column(lcstatexuser.Columns.USERNUM)
			.Equals.Value).EndQuery;

		/// <summary>
		/// Joins lcstate to userglcstate, userxusergroup, rolexlbstate and userxrole, keeping rows
		/// whose rolexlbstate role differs from the first parameter and whose userxrole user equals
		/// the second. There is no DISTINCT, so a queue can be returned once per matching join
		/// path.
		/// </summary>
		private static readonly IQuery _getLBQueuesUserIsAssignedToViaOtherRoles =
			((IEndOfQuery)((IWhereConnector)((IWhere)((IJoinColumn<IPostRHSJoin>)((IJoinColumn
						<IJoinOperator>)((IJoinType)((IJoinColumn<IPostRHSJoin>)((IJoinColumn<IJoinOperator>)((IJoinType
										)((IJoinColumn<IPostRHSJoin>)((IJoinColumn<IJoinOperator>)((IJoinType)((
														IJoinColumn<IPostRHSJoin>)((IJoinColumn<IJoinOperator>)Select
														.From<lcstate>(null).InnerJoin<userglcstate>(null).On)
													.Column(lcstate.Columns.STATENUM).Equals).Column(
													userglcstate.Columns.STATENUM)).InnerJoin<userxusergroup>(null)
											.On).Column(userglcstate.Columns.USERGROUPNUM).Equals).Column(
											userxusergroup.Columns.USERGROUPNUM)).InnerJoin<rolexlbstate>(null)
									.On).Column(lcstate.Columns.STATENUM).Equals).Column(rolexlbstate
									.Columns.STATENUM)).InnerJoin<userxrole>(null).On).Column(
								FenteLor.userxrole.Columns.USERNUM)
							.Equals).Column(userxusergroup.Columns.USERNUM)).Where.Column(
							rolexlbstate.Columns.ROLENUM)
						.NotEquals.Value).And.Column(FenteLor.userxrole.Columns.USERNUM)
				.Equals.Value).EndQuery;

		/// <summary>
		/// Loads one approval process. The parameter is approvalprocnum.
		/// </summary>
		private static readonly IQuery _getApprovalProcessByIDQuery =
			((IEndOfQuery)((IWhere)Select.From<approvalprocess>(null)).Where.Column(
				approvalprocess.Columns.APPROVALPROCNUM).Equals.Value).EndQuery;

		/// <summary>
		/// Levels of a process, found through approvalpath. The parameter is approvalprocnum.
		/// </summary>
		private static readonly IQuery _getApprovalLevelsForProcessIDQuery =
			((IEndOfQuery)((IWhere)((IJoinColumn<IPostRHSJoin>)((IJoinColumn<IJoinOperator>)Select.From<
				approvallevel1>(null).InnerJoin<approvalpath>(null).On).Column(approvallevel1.Columns
				.APPROVALPATHNUM).Equals).Column(approvalpath.Columns.APPROVALPATHNUM)).Where
			.Column(approvalpath.Columns.APPROVALPROCNUM).Equals.Value).EndQuery;

		/// <summary>
		/// Distinct condition numbers of a process, found through approvalrule1.
		/// </summary>
		private static readonly IQuery _getApprovalConditionIDsForProcessQuery =
			((IEndOfQuery)((IWhere)((IJoinColumn<IPostRHSJoin>)((IJoinColumn<IJoinOperator>)Select.Distinct.Columns(
						approvalcondition.Columns.APPROVALCONDNUM).From<approvalcondition>(null).InnerJoin<approvalrule1>(
						null)
					.On).Column(approvalcondition.Columns.APPROVALRULENUM).Equals).Column(
					approvalrule1.Columns.APPROVALRULENUM)).Where.Column(
					approvalrule1.Columns.APPROVALPROCNUM)
				.Equals.Value).EndQuery;

		/// <summary>
		/// User rules of a process, found through approvallevel1 and approvalpath.
		/// </summary>
		private static readonly IQuery _getApprovalUserRuleIDsForProcessQuery =
			((IEndOfQuery)((IWhere)((IJoinColumn<IPostRHSJoin>)((IJoinColumn<IJoinOperator>)((IJoinType)((
									IJoinColumn<IPostRHSJoin>)((IJoinColumn<IJoinOperator>)Select
									.From<approvaluserrule>(null).InnerJoin<approvallevel1>(null)
								.On).Column(approvaluserrule.Columns.APPROVALLEVELNUM).Equals).Column(
								approvallevel1.Columns.APPROVALLEVELNUM)).InnerJoin<approvalpath>(null)
						.On).Column(approvallevel1.Columns.APPROVALPATHNUM).Equals).Column(
						approvalpath.Columns.APPROVALPATHNUM)).Where.Column(approvalpath.Columns
					.APPROVALPROCNUM)
				.Equals.Value).EndQuery;

		/// <summary>
		/// Approver links of a process's user rules, found through approvaluserrule, approvallevel1
		/// and approvalpath.
		/// </summary>
		private static readonly IQuery _getApprovalUserRuleXApproverIDsForProcessQuery =
			((IEndOfQuery)((IWhere)((IJoinColumn<IPostRHSJoin>)((IJoinColumn<IJoinOperator>)((IJoinType)((
									IJoinColumn<IPostRHSJoin>)((IJoinColumn<IJoinOperator>)((IJoinType)((
													IJoinColumn<IPostRHSJoin>)((IJoinColumn<IJoinOperator>)Select
													.From<approvuserrulexapprover>(null).InnerJoin<approvaluserrule>(null)
												.On).Column(approvaluserrule.Columns.APPROVUSERRULENUM).
											Equals).Column(approvuserrulexapprover.Columns.APPROVUSERRULENUM))
										.InnerJoin<approvallevel1>(null).On).Column(approvaluserrule.Columns
											.APPROVALLEVELNUM).Equals).Column(approvallevel1.Columns
											.APPROVALLEVELNUM)).InnerJoin<approvalpath>(null).On).Column(
								approvallevel1.Columns.APPROVALPATHNUM)
							.Equals).Column(approvalpath.Columns.APPROVALPATHNUM)).Where.Column(
							approvalpath.Columns.APPROVALPROCNUM)
				.Equals.Value).EndQuery;

		/// <summary>
		/// Unfiltered full-table read used by UpdateReferencesInActions.
		/// </summary>
		private static readonly IQuery _getAllActionsQuery =
			((IEndOfQuery)Select.From<action>(null)).EndQuery;

		/// <summary>
		/// Unfiltered read of every action property.
		/// </summary>
		private static readonly IQuery _getAllActionPropsQuery =
			((IEndOfQuery)Select.From<actionprops>(null)).EndQuery;

		/// <summary>
		/// Unfiltered full-table read used by UpdateReferencesInRules.
		/// </summary>
		private static readonly IQuery _getAllRulesQuery =
			((IEndOfQuery)Select.From<ruletable>(null)).EndQuery;

		/// <summary>
		/// Unfiltered read of every rule property.
		/// </summary>
		private static readonly IQuery _getAllRulePropsQuery =
			((IEndOfQuery)Select.From<ruleprops>(null)).EndQuery;

		/// <summary>
		/// Events with scope type 2 whose scope is a queue of the life cycle given as the single
		/// parameter. Names are not filtered here; InWFQueueEventNameInUse compares them.
		/// </summary>
		private static readonly IQuery _getWFEventsWithNameQuery =
			((IEndOfQuery)((IWhereConnector)((IWhereConstantValue)((IWhere)((IJoinColumn<IPostRHSJoin>)((IJoinColumn
						<IJoinOperator>)Select.From<wfevent>(null).InnerJoin<lcxstate>(null).On)
					.Column(wfevent.Columns.SCOPE).Equals).Column(FenteLor.lcxstate.Columns.STATENUM))
				.Where.Column(wfevent.Columns.SCOPETYPE).Equals).ConstantValue(2L)).And.Column(
				FenteLor.lcxstate.Columns.LCNUM)
			.Equals.Value).EndQuery;

		/// <summary>
		/// Reads three columns of every task list.
		/// </summary>
		private static readonly IQuery _getTaskListFlagsAndContentTypeQuery =
			((IEndOfQuery)Select.Columns(tasklist.Columns.TASKLISTNUM, tasklist.Columns.FLAGS,
				tasklist.Columns.WFCONTENTTYPE).From<tasklist>(null)).EndQuery;

		/// <summary>
		/// Null unless the TransactionScope constructor was used. The blob calls choose between
		/// this scope and the data source name by testing it.
		/// </summary>
		private readonly TransactionScope _transactionScope;

		/// <summary>
		/// Joins wfschedulertask to lctimer on timernum. The parameter is schedtasknum.
		/// </summary>
		private static readonly IQuery _getLifeCycleIDForTaskIdQuery = ((IEndOfQuery)((IWhere)((IJoinColumn<IPostRHSJoin>)((
					IJoinColumn<IJoinOperator>)Select.Columns(wfschedulertask.Columns.All, lctimer.Columns.All).From<
					wfschedulertask>(null).InnerJoin<lctimer>(null).On)
				.Column(wfschedulertask.Columns.TIMERNUM).Equals).Column(lctimer.Columns.TIMERNUM)).Where
			.Column(wfschedulertask.Columns.SCHEDTASKNUM).Equals.Value).EndQuery;

		/// <summary>
		/// Single parameter: externalconfignum.
		/// </summary>
		private static IModifierQuery _deleteExternalConfigSQLParamForExternalConfigID =
			((IEndOfModifier<externalconfigsqlparam>)((IModifierColumn<externalconfigsqlparam>)Meldanix.Data.Delete<
				externalconfigsqlparam>.Where).Column(externalconfigsqlparam.Columns.EXTERNALCONFIGNUM).Equals.Value).EndQuery;

		/// <summary>
		/// Raw SQL with two positional placeholders, both bound to the transition number. It
		/// deletes the task lists named as the transition's pre- and post-action lists.
		/// </summary>
		private static CompiledOperation _deleteTransitionTaskList = new CompiledOperation(
			"DELETE FROM dranerel.tasklist " +
			" WHERE tasklistnum IN ( (SELECT preactionlistnum FROM dranerel.lctransition WHERE transitnum = ?), (SELECT postactionlistnum FROM dranerel.lctransition WHERE transitnum = ?))",
			new ParameterInfo[] { new ParameterInfo(DataType.Long, 0L), new ParameterInfo(DataType.Long, 0L) });

		/// <summary>
		/// Deletes the link rows inside the transition's pre- and post-action task lists. Both
		/// placeholders take the transition number.
		/// </summary>
		private static CompiledOperation _deleteTransitionTaskListLinks = new CompiledOperation(
			"DELETE FROM dranerel.tasklistxtask " +
			" WHERE tasklistnum IN ( (SELECT preactionlistnum FROM dranerel.lctransition WHERE transitnum = ?), (SELECT postactionlistnum FROM dranerel.lctransition WHERE transitnum = ?))",
			new ParameterInfo[] { new ParameterInfo(DataType.Long, 0L), new ParameterInfo(DataType.Long, 0L) });

		/// <summary>
		/// Deletes the rule named by the transition's rulelistnum.
		/// </summary>
		private static CompiledOperation _deleteTransitionRule = new CompiledOperation(
			"DELETE FROM dranerel.ruletable " +
			" WHERE rulenum IN (SELECT rulelistnum FROM dranerel.lctransition WHERE transitnum = ?)",
			new ParameterInfo[] { new ParameterInfo(DataType.Long, 0L) });

		/// <summary>
		/// Deletes the rule's fail and success task lists, resolved through ruletable and then
		/// lctransition.
		/// </summary>
		private static CompiledOperation _deleteTransitionRuleTaskLists = new CompiledOperation(
			"DELETE FROM dranerel.tasklist " +
			" WHERE tasklistnum IN ( (SELECT failactionlistnum FROM dranerel.ruletable WHERE rulenum = (SELECT rulelistnum FROM dranerel.lctransition WHERE transitnum = ?)), (SELECT succactionlistnum FROM dranerel.ruletable WHERE rulenum = (SELECT rulelistnum FROM dranerel.lctransition WHERE transitnum = ?)))",
			new ParameterInfo[] { new ParameterInfo(DataType.Long, 0L), new ParameterInfo(DataType.Long, 0L) });

		/// <summary>
		/// Deletes the link rows inside the rule's fail and success task lists.
		/// </summary>
		private static CompiledOperation _deleteTransitionRuleTaskListLinks = new CompiledOperation(
			"DELETE FROM dranerel.tasklistxtask " +
			" WHERE tasklistnum IN ( (SELECT failactionlistnum FROM dranerel.ruletable WHERE rulenum = (SELECT rulelistnum FROM dranerel.lctransition WHERE transitnum = ?)), (SELECT succactionlistnum FROM dranerel.ruletable WHERE rulenum = (SELECT rulelistnum FROM dranerel.lctransition WHERE transitnum = ?)))",
			new ParameterInfo[] { new ParameterInfo(DataType.Long, 0L), new ParameterInfo(DataType.Long, 0L) });

		/// <summary>
		/// Deletes the task list named by the event's tasklistnum. The parameter is wfeventnum.
		/// </summary>
		private static CompiledOperation _deleteEventTasklist = new CompiledOperation(
			"DELETE FROM dranerel.tasklist " +
			" WHERE tasklistnum IN (SELECT tasklistnum FROM dranerel.wfevent WHERE wfeventnum = ?)",
			new ParameterInfo[] { new ParameterInfo(DataType.Long, 0L) });

		/// <summary>
		/// Reads every systemtableex row, and the callers take the first.
		/// </summary>
		private static readonly IQuery _getSystemTableExQuery =
			((IEndOfQuery)Select.From<systemtableex>(null)).EndQuery;

		/// <summary>
		/// Sets FLAGS, FLAGS2 and FLAGS3 from three positional values, with no WHERE clause.
		/// </summary>
		private static IModifierQuery<systemtableex> _updateSystemTableExQuery =
			((IEndOfModifier<systemtableex>)((IUpdateValue<systemtableex>)((IUpdateColumn<systemtableex>)
				((IUpdateValue<systemtableex>)((IUpdateColumn<systemtableex>)((IUpdateValue<systemtableex>)Meldanix.Data.Update<
					systemtableex>.Set.Column(systemtableex.Columns.FLAGS).Equals).Value).Column(
					systemtableex.Columns.FLAGS2).Equals).Value).Column(systemtableex.Columns.FLAGS3)
			.Equals).Value).EndQuery;
	}
}
