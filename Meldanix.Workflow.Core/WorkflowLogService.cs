/*
 * Records a work item's entry into and exit from workflow queues in the log store, and mirrors
 * each as a success audit message. LogEntryToQueue creates a log row through the injected data
 * access. LogExitFromQueue loads the row for the source queue and updates it with the destination
 * queue ID. Both then hand an AuditInfo to the shared AuditLogger, whose populate callback,
 * WFLogAuditMessage, copies its fields into the message. The two Has... methods only query a
 * per-session data-access object.
 */
using Meldanix.Common.Core;
using Meldanix.Logging.Audit;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Unity;
using Meldanix.Workflow.WFLogs;
using System;

namespace Meldanix.Workflow.Core
{
	[DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(Meldanix.Workflow.Services.IWorkflowLogService))]
	internal class WorkflowLogService : Meldanix.Workflow.Services.IWorkflowLogService
	{
		readonly ILogDataAccess _wfLogsDataAccess;

		/// <summary>
		/// State object passed through CreateAuditMessage; the populate callback casts it back from
		/// object to read the log item, session, action and target queue.
		/// </summary>
		private class AuditInfo
		{
			/// <summary>
			/// ctor
			/// </summary>
			internal AuditInfo(Core.History.LogItem logItem, long nextQueueID, Meldanix.ISession session, WorkflowLogAction action)
			{
				Guard.DoNotVerify(logItem);
				Guard.DoNotVerify(nextQueueID);
				Guard.DoNotVerify(session);

				LogItem = logItem;
				Session = session;
				Action = action;
				// Entry audits pass 0 here because no target queue exists yet.
				ToQueueID = nextQueueID;
			}

			internal Core.History.LogItem LogItem { get; private set; }
			internal Meldanix.ISession Session { get; private set; }
			internal WorkflowLogAction Action { get; private set; }
			internal long ToQueueID { get; private set; }
		}

		AuditLogger _auditLogger = new AuditLogger();

		public WorkflowLogService(ILogDataAccess wfLogsDataAccess)
		{
			Guard.VerifyArgumentNotNull(wfLogsDataAccess, nameof(wfLogsDataAccess));

			_wfLogsDataAccess = wfLogsDataAccess;

			// Routes the logger's populate step to WFLogAuditMessage, so the AuditInfo given to
			// CreateAuditMessage can become message fields.
			_auditLogger.PopulateAuditMessage = (m, o) => WFLogAuditMessage(m, o);
		}

		public IAuditLogger AuditLogger
		{
			get
			{
				return _auditLogger;
			}
		}

		public void LogEntryToQueue(Meldanix.ISession session, Meldanix.Workflow.IQueue queue, Meldanix.Workflow.IWorkItem workItem)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(queue, nameof(queue));
			Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

			// If queue logging is disabled, then return out of here, we're not going to log anythign!
			if (queue.DisableLogging == true)
			{ return; }

			// The cast requires the session to be an Meldanix.Core.Session; any other ISession
			// implementation throws InvalidCastException here.
			Core.History.LogItem logItem = new Core.History.LogItem((Meldanix.Core.Session)session, queue, workItem);
			var workflowContext = Module.GetWorkflowContext(session);
			// Marks rows written during a bulk operation started from the studio.
			logItem.AddedByStudio = workflowContext.IsBulkOperationFromStudio;
			_wfLogsDataAccess.CreateLogEntry(session, logItem);

			var auditInfo = new AuditInfo(logItem, 0L, session, WorkflowLogAction.LogIn);
			_auditLogger.WriteSuccess(_auditLogger.CreateAuditMessage(auditInfo));
		}

		void WFLogAuditMessage(AuditMessage message, object o)
		{
			Guard.DoNotVerify(message);
			Guard.DoNotVerify(o);

			if (o != null)
			{
				// Assumes any non-null state is an AuditInfo; another type throws
				// InvalidCastException. With null state or a null LogItem, the message is left as
				// the logger built it.
				AuditInfo item_Info = (AuditInfo)o;
				Core.History.LogItem logItem = item_Info.LogItem;
				if (logItem != null)
				{
					message.Profile = "WorkflowAudit";
					message["Profile"] = "WorkflowAudit";
					// For example, a LogIn action on QueueID 12 gives "Entered queue 12"; every
					// other action gives "Exited queue 12".
					message.Message = (item_Info.Action == WorkflowLogAction.LogIn)
						? $"Entered queue {logItem.QueueID}"
						: $"Exited queue {logItem.QueueID}";
					message.SessionId = item_Info.Session.ID;
					message.UserId = item_Info.Session.UserID;
					message.SeverityFlag = AuditSeverity.Success;

					message["QueueID"] = logItem.QueueID;
					message["LifeCycleID"] = logItem.LifeCycleID;
					message["ToQueueID"] = item_Info.ToQueueID;
					message["EntryTime"] = logItem.EntryTime;
					message["ExitTime"] = logItem.ExitTime;
					message["ContentID"] = logItem.ContentID;
					message["ContentType"] = (long)logItem.ContentType;
					message["ClassID"] = logItem.ClassID;

					// Stores the enum's numeric value, with SubAction always 0.
					message.Action = (long)item_Info.Action;
					message.SubAction = 0L;
				}
			}
		}

		public void LogExitFromQueue(Meldanix.ISession session, Meldanix.Workflow.IQueue fromQueue, Meldanix.Workflow.IQueue toQueue, Meldanix.Workflow.IWorkItem workItem)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(fromQueue, nameof(fromQueue));
			Guard.DoNotVerify(toQueue);
			Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

			// Looks up the existing row through a data-access object bound to this session; if no
			// row is found for fromQueue, nothing is updated or audited.
			var wfDataAccess = new Core.Data.GenericWFDataAccess(session);
			Core.History.LogItem logItem = wfDataAccess.GetLogEntry(fromQueue, workItem);

			if (logItem != null)
			{
				// A null toQueue is recorded as queue ID 0.
				long toQueueID = (toQueue != null) ? toQueue.ID : 0L;
				var workflowContext = Module.GetWorkflowContext(session);
				// The update goes through an ILogDataAccess resolved from the service provider,
				// not through the _wfLogsDataAccess field.
				var logServiceDataAccess = ServiceProvider.GetRequiredService<ILogDataAccess>();
				logServiceDataAccess.UpdateLogEntry(logItem, session, toQueueID, workflowContext.IsBulkOperationFromStudio);

				var auditInfo = new AuditInfo(logItem, toQueueID, session, WorkflowLogAction.LogOut);
				_auditLogger.WriteSuccess(_auditLogger.CreateAuditMessage(auditInfo));
			}
		}

		public bool HasDocumentBeenInLifeCycle(Meldanix.ISession session, long lifecycleid, IWorkItem content)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(lifecycleid);
			Guard.DoNotVerify(content);

			// No arguments are checked here, and a new data-access object is created on every
			// call.
			Meldanix.Workflow.Core.Data.GenericWFDataAccess wfDataAccess = new Data.GenericWFDataAccess(session);
			return wfDataAccess.HasContentBeenInLifeCycle(lifecycleid, content);
		}

		public bool HasDocumentBeenInQueue(Meldanix.ISession session, long queueid, IWorkItem content)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(queueid);
			Guard.DoNotVerify(content);

			Meldanix.Workflow.Core.Data.GenericWFDataAccess wfDataAccess = new Data.GenericWFDataAccess(session);
			return wfDataAccess.HasContentBeenInQueue(queueid, content);
		}
	}
}
