using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Exceptions;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Workflow.Core.History;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WFLogs;
using Microsoft.Extensions.DependencyInjection;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

namespace Meldanix.Workflow.Core.Data
{
	/// <summary>
	/// Session independent data access for the log.
	/// </summary>
	[DependencyInjected(ServiceLifetime.Singleton, typeof(ILogDataAccess))]
	class LogDataAccess : DataAccessBase, ILogDataAccess
	{
		private readonly IWorkItemMetaService _workItemMetaService;

		/// <summary>
		/// LogDataAccess constructor.
		/// </summary>
		/// <param name="workItemMetaService">The work item meta service</param>
		public LogDataAccess(IWorkItemMetaService workItemMetaService)
		{
			Guard.VerifyArgumentNotNull(workItemMetaService, "workItemMetaService");

			_workItemMetaService = workItemMetaService;
		}

		#region ILogDataAccess implementation

		/// <summary>
		/// Gets log items for a specified content, queue, and user.
		/// </summary>
		/// <param name="dataSourceName">The data source name.</param>
		/// <param name="content">Work item</param>
		/// <param name="filter">The filter for the log items.</param>
		/// <returns>List of ILogItem objects.</returns>
		public IEnumerable<ILogItem> GetLogItems(string dataSourceName, IWorkItem content, ILogFilter filter)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(content, "content");
			// A null filter is allowed and means no extra constraints.
			Guard.DoNotVerify(filter);

			List<ILogItem> retList = new List<ILogItem>();

			List<string> filterWhereClauses;
			List<ParameterInfo> filterWhereParamList;
			getFilterWhereClause(filter, out filterWhereClauses, out filterWhereParamList);

			//Temporary build of querytext and param list. Then do another select on that table.
			System.Text.StringBuilder sb = new System.Text.StringBuilder(512);
			List<ParameterInfo> paramList = new List<ParameterInfo>();

			//StatusDateColumn is meant to order the result set. For work items that are still in queue, the "status date" is assumed to be the distant future,
			// that replaces any empty exit time values with this date.
			sb.Append("SELECT wl.statenum, wl.lcnum, wl.itemnum, wl.usernum, wl.entrytime, ");
			// The remaining column order must match the second SELECT exactly, because UNION ALL
			// pairs columns by position.
			sb.Append("? exittime, wl.flags, wl.exitusernum, wl.statenumto, wl.wfcontenttype, wl.contentclassnum ");
			// Fills the leading exittime placeholder with a far-future date so rows still in a
			// queue sort as newest by exit time. It must be added first because placeholders are
			// positional and this one appears first in the text.
			paramList.Add(new ParameterInfo(Meldanix.Data.DataType.DateTimeType, 0, new System.DateTime(2164, 1, 1)));

			sb.Append("FROM dranerel.wflog wl ");

			//Build "in queue" portion of the select statement
			appendContentConstraints(content, sb, paramList);
			// This branch returns only rows still in the queue, where exittime holds the
			// empty-time marker. Its parameter goes after the content constraint values because it
			// follows them in the text.
			sb.Append("AND exittime = ? ");
			paramList.Add(new ParameterInfo(Meldanix.Data.DataType.DateTimeType, 0, Meldanix.BelviZaEmptyTime.Value));

			// The filter clauses are appended to both halves. Their parameters are therefore added
			// twice, once per half, in the same order as the clauses.
			appendFilterConstraints(filterWhereClauses, filterWhereParamList, sb, paramList);

			sb.Append("UNION ALL ");
			sb.Append("SELECT wl.statenum, wl.lcnum, wl.itemnum, wl.usernum, wl.entrytime, ");
			sb.Append("wl.exittime, wl.flags, wl.exitusernum, wl.statenumto, wl.wfcontenttype, wl.contentclassnum ");
			sb.Append("FROM dranerel.wflog wl ");
			appendContentConstraints(content, sb, paramList);
			// This branch returns only rows whose exit time is later than the empty-time marker,
			// so the two halves of the UNION ALL never return the same row.
			sb.Append("AND exittime > ? ");
			paramList.Add(new ParameterInfo(Meldanix.Data.DataType.DateTimeType, 0, Meldanix.BelviZaEmptyTime.Value));

			// The same filter lists are reused here. Each half must get identical clauses, or the
			// parameter count will not match the placeholders.
			appendFilterConstraints(filterWhereClauses, filterWhereParamList, sb, paramList);

			//Sort by entry time, then by exit time, newest first
			sb.Append(" ORDER BY 5 DESC, 6 DESC");

			// Placeholders are positional, so paramList must still be in text order when it is
			// converted here. Any new clause needs its parameter inserted at the matching point.
			object[] queryParameters = paramList.ConvertAll(p => (object)p).ToArray();

			var compiled = new CompiledOperation(sb.ToString(), paramList);
			compiled.SuppressParameterization = true;

			foreach (wflog logObj in NewDataOperation(dataSourceName).SelectList<DataObjectList<wflog>>(compiled, 0, queryParameters))
			{
				retList.Add(new LogItem(dataSourceName, logObj));
			}

			return retList;
		}

		/// <summary>
		/// Gets transaction log items for a specified content, queue, and user.
		/// </summary>
		/// <param name="dataSourceName">The data source name.</param>
		/// <param name="content">The work item.</param>
		/// <param name="filter">The filter for the log items.</param>
		/// <returns>List of ITransactionLogItem objects.</returns>
		public IEnumerable<ITransactionLogItem> GetTransactionLogItems(string dataSourceName, IWorkItem content, ILogFilter filter)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(content, "content");
			Guard.DoNotVerify(filter);

			List<ITransactionLogItem> retList = new List<ITransactionLogItem>();

			var query = Select.Columns(wftransactionlog.Columns.All, wftransactionmsg.Columns.All)
				.From<wftransactionlog>()
				.LeftOuterJoin<wftransactionmsg>().On
				.Column(wftransactionlog.Columns.WFTRANSACTIONNUM).Equals
				.Column(wftransactionmsg.Columns.WFTRANSACTIONNUM)
				.Where
				.Column(wftransactionlog.Columns.ITEMNUM).Equals.ConstantValue(content.ID);

			if (filter != null)
			{
				if (filter.LifeCycleID.HasValue)
				{
					query = query.And.Column(wftransactionlog.Columns.LCNUM).Equals.ConstantValue(filter.LifeCycleID.Value);
				}
				if (filter.QueueID.HasValue)
				{
					query = query.And.Column(wftransactionlog.Columns.STATENUM).Equals.ConstantValue(filter.QueueID.Value);
				}
				if (filter.UserID.HasValue)
				{
					query = query.And.Column(wftransactionlog.Columns.USERNUM).Equals.ConstantValue(filter.UserID.Value);
				}
				if (filter.FromDate.HasValue)
				{
					// Truncates to midnight so the whole start day is included. For example, 5 Mar
					// 14:00 becomes >= 5 Mar 00:00.
					System.DateTime tempDateStart = new System.DateTime(filter.FromDate.Value.Year, filter.FromDate.Value.Month, filter.FromDate.Value.Day);
					query = query.And.Column(wftransactionlog.Columns.LOGDATE).GreaterThanEquals.ConstantValue(tempDateStart);
				}
				if (filter.ToDate.HasValue)
				{
					System.DateTime tempDateEnd = new System.DateTime(filter.ToDate.Value.Year, filter.ToDate.Value.Month, filter.ToDate.Value.Day);
					// Makes the end day inclusive. For example, ToDate 5 Mar 14:00 becomes LOGDATE
					// < 6 Mar 00:00.
					tempDateEnd = tempDateEnd.AddDays(1);
					query = query.And.Column(wftransactionlog.Columns.LOGDATE).LessThan.ConstantValue(tempDateEnd);
				}
			}

			// Same content matching as appendContentConstraints: document entries also match type
			// 0 or NULL.
			if (content.WorkItemType == WorkItemType.Document)
			{
				query = query.And.BeginScope.Column(wftransactionlog.Columns.WFCONTENTTYPE).Equals.ConstantValue((long)content.WorkItemType);
				query = query.Or.Column(wftransactionlog.Columns.WFCONTENTTYPE).Equals.ConstantValue(0L);
				query = query.Or.Column(wftransactionlog.Columns.WFCONTENTTYPE).Is.Null.EndScope;
			}
			else
			{
				//If class id > 0, then we have been given the exact class id, so add it to the search
				if (ServiceProvider.GetRequiredService<IWorkItemMetaService>().DoesWorkItemTypeRequireClassID(content.WorkItemType, content.ClassID))
				{
					query = query.And.Column(wftransactionlog.Columns.CONTENTCLASSNUM).Equals.ConstantValue(content.ClassID);
				}
				query = query.And.Column(wftransactionlog.Columns.WFCONTENTTYPE).Equals.ConstantValue((long)content.WorkItemType);
			}

			// Newest entries come first by LOGDATE.
			var selectQuery = query.OrderDescendingBy.Column(wftransactionlog.Columns.LOGDATE).EndQuery;

			selectQuery.SuppressParameterization = true;

			foreach (AggregateDataObject transactionLogObj in NewDatabaseContext(dataSourceName).Execute(selectQuery))
			{
				wftransactionlog logObj = transactionLogObj.GetDataObject<wftransactionlog>();
				wftransactionmsg transactionLogMessageObj = transactionLogObj.GetDataObject<wftransactionmsg>();
				// Because of the left outer join, a log row with no message row yields an empty
				// string rather than null.
				string logMsg = transactionLogMessageObj == null ? string.Empty : transactionLogMessageObj.wfmessage;

				retList.Add(new TransactionLogItem(dataSourceName, logObj, logMsg));
			}

			return retList;
		}

		private void appendContentConstraints(IWorkItem content, System.Text.StringBuilder sb, List<ParameterInfo> paramList)
		{
			Guard.VerifyArgumentNotNull(content, "content");
			Guard.VerifyArgumentNotNull(sb, "sb");
			// Appends the WHERE keyword itself, so callers must not emit their own WHERE before
			// calling this.
			Guard.VerifyArgumentNotNull(paramList, "paramList");

			sb.Append("WHERE itemnum = ? AND ");
			paramList.Add(new ParameterInfo(Meldanix.Data.DataType.LongType, 0, content.ID));

			//If we are document search on that and wfcontenttype == 0 or null
			// (if it was not specified or it was set to 0 - seen in some document logs made with the Interface)
			if (content.WorkItemType == WorkItemType.Document)
			{
				// Document logs may carry wfcontenttype 0 or NULL as well as the Document value,
				// so all three are accepted.
				sb.AppendFormat("( wfcontenttype = ? OR wfcontenttype = ? OR wfcontenttype IS NULL ) ");
				paramList.Add(new ParameterInfo(Meldanix.Data.DataType.LongType, 0, (long)content.WorkItemType));
				paramList.Add(new ParameterInfo(Meldanix.Data.DataType.LongType, 0, 0L));
			}
			else
			{
				//If we don't have class id for a work item type that requires it (KW/WF), then just search based on content type
				if (ServiceProvider.GetRequiredService<IWorkItemMetaService>().DoesWorkItemTypeRequireClassID(content.WorkItemType, content.ClassID))
				{
					// The class number is only constrained when the meta service says this type
					// and class need it. Otherwise only the content type is matched.
					sb.AppendFormat("contentclassnum = ? AND ");
					paramList.Add(new ParameterInfo(Meldanix.Data.DataType.LongType, 0, content.ClassID));
				}
				sb.AppendFormat("wfcontenttype = ? ");
				paramList.Add(new ParameterInfo(Meldanix.Data.DataType.LongType, 0, (long)content.WorkItemType));
			}
		}

		private static void appendFilterConstraints(List<string> filterWhereClauses, List<ParameterInfo> filterWhereParamList, System.Text.StringBuilder sb, List<ParameterInfo> paramList)
		{
			Guard.VerifyArgumentNotNull(filterWhereClauses, "filterWhereClauses");
			Guard.VerifyArgumentNotNull(filterWhereParamList, "filterWhereParamList");
			Guard.VerifyArgumentNotNull(sb, "sb");
			Guard.VerifyArgumentNotNull(paramList, "paramList");

			foreach (string whereClause in filterWhereClauses)
			{
				// Each clause is prefixed with AND, so an empty list adds nothing and leaves the
				// query valid.
				sb.AppendFormat(" AND {0} ", whereClause);
			}
			paramList.AddRange(filterWhereParamList);
		}

		private static void getFilterWhereClause(ILogFilter filter, out List<string> filterWhereClauses, out List<ParameterInfo> filterWhereParamList)
		{
			Guard.DoNotVerify(filter);

			//Given the LogFilter object, build the needed WHERE SQL and an ordered list of parameters that need to be added to the query.
			filterWhereClauses = new List<string>();
			filterWhereParamList = new List<ParameterInfo>();

			if (filter != null)
			{
				if (filter.LifeCycleID.HasValue)
				{
					filterWhereClauses.Add("wl.lcnum = ?");
					filterWhereParamList.Add(new ParameterInfo(Meldanix.Data.DataType.LongType, 0, filter.LifeCycleID.Value));
				}

				if (filter.QueueID.HasValue)
				{
					filterWhereClauses.Add("wl.statenum = ?");
					filterWhereParamList.Add(new ParameterInfo(Meldanix.Data.DataType.LongType, 0, filter.QueueID.Value));
				}

				if (filter.UserID.HasValue)
				{
					filterWhereClauses.Add("wl.usernum = ?");
					filterWhereParamList.Add(new ParameterInfo(Meldanix.Data.DataType.LongType, 0, filter.UserID.Value));
				}

				if (filter.FromDate.HasValue)
				{
					// FromDate is compared as given, including any time of day, whereas the
					// transaction log query truncates it to midnight.
					filterWhereClauses.Add("wl.entrytime >= ?");
					filterWhereParamList.Add(new ParameterInfo(Meldanix.Data.DataType.DateTimeType, 0, filter.FromDate.Value));
				}

				if (filter.ToDate.HasValue)
				{
					//because here >= means before the day, I need to add on day to ToDate for the comparison to work properly
					var modifiedToDate = filter.ToDate.Value.AddDays(1);
					filterWhereClauses.Add("wl.entrytime < ?");
					filterWhereParamList.Add(new ParameterInfo(Meldanix.Data.DataType.DateTimeType, 0, modifiedToDate));
				}
			}
		}

		#region Update Constant Query Definitions
		/// <summary>
		/// Value placeholders are bound in this order: exit time, exit user, destination queue,
		/// item number, state, then the empty-time marker. The Execute calls below must pass
		/// arguments in this same order.
		/// </summary>
		private static readonly IModifierQuery<wflog> _updateExitTimeByDocumentIdAndState = Update<wflog>.Set
				.Column(wflog.Columns.EXITTIME).Equals.Value
				.Column(wflog.Columns.EXITUSERNUM).Equals.Value
				.Column(wflog.Columns.STATENUMTO).Equals.Value
				.Column(wflog.Columns.FLAGS).ClearFlag.ConstantValue(WorkflowLogFlags.WFLOG_FLAG_UPDATED)
				.Where.Column(wflog.Columns.ITEMNUM).Equals.Value.And.BeginScope
				.Column(wflog.Columns.WFCONTENTTYPE).Equals.ConstantValue((int)WorkItemType.KeywordRecordType)
				.Or.Column(wflog.Columns.WFCONTENTTYPE).Equals.ConstantValue((int)WorkItemType.Document)
				.EndScope.And.Column(wflog.Columns.STATENUM).Equals.Value.And.Column(wflog.Columns.EXITTIME).Equals.Value.EndQuery;

		private static readonly IModifierQuery<wflog> _updateExitTimeByContentIdTypeAndState = Update<wflog>.Set
				.Column(wflog.Columns.EXITTIME).Equals.Value
				.Column(wflog.Columns.EXITUSERNUM).Equals.Value
				.Column(wflog.Columns.STATENUMTO).Equals.Value
				.Column(wflog.Columns.FLAGS).ClearFlag.ConstantValue(WorkflowLogFlags.WFLOG_FLAG_UPDATED)
				.Where.Column(wflog.Columns.ITEMNUM).Equals.Value.And
				.Column(wflog.Columns.WFCONTENTTYPE).Equals.Value.And
				.Column(wflog.Columns.STATENUM).Equals.Value.And
				.Column(wflog.Columns.EXITTIME).Equals.Value.EndQuery;

		/// <summary>
		/// The class-number placeholder sits between the item number and the content type, so
		/// arguments must follow that order.
		/// </summary>
		private static readonly IModifierQuery<wflog> _updateExitTimeByContentIdClassAndState = Update<wflog>.Set
				.Column(wflog.Columns.EXITTIME).Equals.Value
				.Column(wflog.Columns.EXITUSERNUM).Equals.Value
				.Column(wflog.Columns.STATENUMTO).Equals.Value
				.Column(wflog.Columns.FLAGS).ClearFlag.ConstantValue(WorkflowLogFlags.WFLOG_FLAG_UPDATED)
				.Where.Column(wflog.Columns.ITEMNUM).Equals.Value.And
				.Column(wflog.Columns.CONTENTCLASSNUM).Equals.Value.And
				.Column(wflog.Columns.WFCONTENTTYPE).Equals.Value.And
				.Column(wflog.Columns.STATENUM).Equals.Value.And
				.Column(wflog.Columns.EXITTIME).Equals.Value.EndQuery;

		#region Studio-Update Constant Query Definitions
		/// <summary>
		/// The Studio variants set the updated flag where the other variants clear it. Otherwise
		/// they are identical.
		/// </summary>
		private static readonly IModifierQuery<wflog> _updateExitTimeByDocumentIdAndStateStudio = Update<wflog>.Set
				.Column(wflog.Columns.EXITTIME).Equals.Value
				.Column(wflog.Columns.EXITUSERNUM).Equals.Value
				.Column(wflog.Columns.STATENUMTO).Equals.Value
				.Column(wflog.Columns.FLAGS).SetFlag.ConstantValue(WorkflowLogFlags.WFLOG_FLAG_UPDATED)
				.Where.Column(wflog.Columns.ITEMNUM).Equals.Value.And.BeginScope
				.Column(wflog.Columns.WFCONTENTTYPE).Equals.ConstantValue((int)WorkItemType.KeywordRecordType)
				.Or.Column(wflog.Columns.WFCONTENTTYPE).Equals.ConstantValue((int)WorkItemType.Document)
				.EndScope.And.Column(wflog.Columns.STATENUM).Equals.Value.And.Column(wflog.Columns.EXITTIME).Equals.Value.EndQuery;

		private static readonly IModifierQuery<wflog> _updateExitTimeByContentIdTypeAndStateStudio = Update<wflog>.Set
				.Column(wflog.Columns.EXITTIME).Equals.Value
				.Column(wflog.Columns.EXITUSERNUM).Equals.Value
				.Column(wflog.Columns.STATENUMTO).Equals.Value
				.Column(wflog.Columns.FLAGS).SetFlag.ConstantValue(WorkflowLogFlags.WFLOG_FLAG_UPDATED)
				.Where.Column(wflog.Columns.ITEMNUM).Equals.Value.And
				.Column(wflog.Columns.WFCONTENTTYPE).Equals.Value.And
				.Column(wflog.Columns.STATENUM).Equals.Value.And
				.Column(wflog.Columns.EXITTIME).Equals.Value.EndQuery;

		private static readonly IModifierQuery<wflog> _updateExitTimeByContentIdClassAndStateStudio = Update<wflog>.Set
				.Column(wflog.Columns.EXITTIME).Equals.Value
				.Column(wflog.Columns.EXITUSERNUM).Equals.Value
				.Column(wflog.Columns.STATENUMTO).Equals.Value
				.Column(wflog.Columns.FLAGS).SetFlag.ConstantValue(WorkflowLogFlags.WFLOG_FLAG_UPDATED)
				.Where.Column(wflog.Columns.ITEMNUM).Equals.Value.And
				.Column(wflog.Columns.CONTENTCLASSNUM).Equals.Value.And
				.Column(wflog.Columns.WFCONTENTTYPE).Equals.Value.And
				.Column(wflog.Columns.STATENUM).Equals.Value.And
				.Column(wflog.Columns.EXITTIME).Equals.Value.EndQuery;
		#endregion
		#endregion

		/// <summary>
		/// Updates the specified log entry.
		/// </summary>
		/// <param name="logItem">The log entry to update</param>
		/// <param name="session">The session</param>
		/// <param name="destinationQueueID">The name of the destination queue</param>
		/// <param name="removedFromStudio">True if the work item was removed from a queue by the Studio</param>
		public void UpdateLogEntry(ILogItem logItem, ISession session, long destinationQueueID, bool removedFromStudio)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(logItem, "logItem");
			Guard.DoNotVerify(destinationQueueID);
			Guard.DoNotVerify(removedFromStudio);

			DatabaseContext dataContext = NewDatabaseContext(session.DataSourceName);

			// If the clock change detection feature has been enabled, then this value
			// will match the default system tool tick update interval. Otherwise,
			// this will be same as before (i.e. DateTime.Now)
			System.DateTime logDate = session.DataSource.GetDataSourceTime();

			//Update the exit time for record that has not been updated
			if (logItem.ContentType == WorkItemType.KeywordRecordType || logItem.ContentType == WorkItemType.Document)
			{
				// Keyword record and document entries use the query that accepts either content
				// type, so the content type is not passed here.
				var query = removedFromStudio ? _updateExitTimeByDocumentIdAndStateStudio : _updateExitTimeByDocumentIdAndState;
				// This flag is set on a static query instance that every caller of this singleton
				// shares.
				query.SuppressParameterization = true;
				// The final argument restricts the update to the row whose exit time is still the
				// empty marker, that is, the open entry for this queue.
				dataContext.Execute(query, logDate, session.UserID, destinationQueueID, logItem.ContentID, logItem.QueueID, BelviZaEmptyTime.Value);
			}
			else
			{
				if (ServiceProvider.GetRequiredService<IWorkItemMetaService>().DoesWorkItemTypeRequireClassID(logItem.ContentType, logItem.ClassID))
				{
					var query = removedFromStudio ? _updateExitTimeByContentIdClassAndStateStudio : _updateExitTimeByContentIdClassAndState;
					query.SuppressParameterization = true;
					dataContext.Execute(query, logDate, session.UserID, destinationQueueID, logItem.ContentID, logItem.ClassID, (long)logItem.ContentType, logItem.QueueID, BelviZaEmptyTime.Value);
				}
				else
				{
					var query = removedFromStudio ? _updateExitTimeByContentIdTypeAndStateStudio : _updateExitTimeByContentIdTypeAndState;
					query.SuppressParameterization = true;
					dataContext.Execute(query, logDate, session.UserID, destinationQueueID, logItem.ContentID, (long)logItem.ContentType, logItem.QueueID, BelviZaEmptyTime.Value);
				}
			}
			// The in-memory item gets the same time that was written. This happens whatever number
			// of rows the update matched.
			logItem.ExitTime = logDate;
		}

		/// <summary>
		/// Inserts a new row into the workflow log table.
		/// </summary>
		/// <param name="logEntry">The log entry to insert into workflow log.</param>
		/// <param name="session">The session</param>
		public void CreateLogEntry(ISession session, ILogItem logEntry)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.DoNotVerify(logEntry);

			// Only LogItem instances are accepted. Any other ILogItem implementation fails this
			// cast.
			LogItem logItem = (LogItem)logEntry;
			try
			{
				// The second argument is false on both this insert and the retried one.
				new DatabaseContext(session.DataSourceName).Insert(logItem.DataObject, false);
			}
			catch (DatabaseException exception)//Bad ODBC errors
			{
				string message = string.Format("Database error when inserting into workflow log: {0} : '{1}'. Retrying the insert.", exception.Errors.First().NativeError, exception.Message);
				ErrorViewerWriter.Write(0, message, Microsoft.Extensions.Logging.LogLevel.Error);
				WorkflowTrace.GetWorkflowTrace(session).WriteAlways(WorkflowTraceLevel.Error, message);

				//Log--ODBC error
				Thread logInserter = new Thread(RetryLogInsert);
				logInserter.Start(new KeyValuePair<ISession, LogItem>(session, logItem));
			}
		}

		private void RetryLogInsert(object param)
		{
			Guard.DoNotVerify(param);

			LogItem logItem;
			ISession session;
			// Any other argument type ends the thread without inserting anything.
			if (param is KeyValuePair<ISession, LogItem>)
			{
				KeyValuePair<ISession, LogItem> arg = (KeyValuePair<ISession, LogItem>)param;
				logItem = arg.Value;
				session = arg.Key;
			}
			else
			{
				return;
			}

			// The flag is set once before any retry, so every row written by the retry path
			// carries it.
			logItem.SetFlag(1L, true); //There was an error.

			//Try 10 times; 1 minute apart
			DatabaseContext dbContext = new DatabaseContext(session.DataSourceName);
			// Makes up to 10 attempts and stops at the first success. A sleep also follows the
			// last failure, so a thread that never succeeds lives about 10 minutes.
			for (int i = 1; i <= 10; i++)
			{
				try
				{
					dbContext.Insert(logItem.DataObject, false);
					break;
				}
				catch (DatabaseException exception)//Bad ODBC errors
				{
					string message = string.Format("ODBC error when inserting into workflow log: {0} : '{1}'. Retrying the insert.", exception.Errors.First().NativeError, exception.Message);
					ErrorViewerWriter.Write(0, message, Microsoft.Extensions.Logging.LogLevel.Error);
					WorkflowTrace.GetWorkflowTrace(session).WriteAlways(WorkflowTraceLevel.Error, message);

					// Only DatabaseException is caught. Any other exception ends this thread's
					// retries.
					Thread.Sleep(1000 * 60); //Sleep 1 minute.
				}
			}
		}


		#endregion
	}
}
