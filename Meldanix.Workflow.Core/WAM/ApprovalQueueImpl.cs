/*
 * Wraps one approval queue and resolves its approval process, its error, approved, auto-approved,
 * rejected and default destination queues, and its pre- and post-assignment task lists from ids
 * read out of the queue's configuration properties. Each id getter calls
 * EnsureIdsInPropertiesRetrieved first, and each object getter then loads through a provider using
 * the wrapped queue's data source, caching the result under one shared lock. Work arriving at the
 * queue enters through QueueVarietyAddContentHandler, which takes a workflow agent server license
 * and hands off to a suspended evaluation task, while Evaluate delegates to the approval process.
 * The assignment members return empty results, false or TaskExecutionResult.None.
 */
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Workflow.Core.TaskExecution.SuspendedTasks;
using Meldanix.Workflow.Core.WAM.Providers;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.TaskExecution;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 1591

namespace Meldanix.Workflow.Core.WAM
{
	/// <summary>Workflow Approval Manager Approval Queue interface.  Provides individual work and task list information and
	/// methods for initiating work tasks within each approval queue. </summary>
	class ApprovalQueueImpl : IApprovalQueueImpl
	{
		/// <summary>
		/// Requires a non-null queue, and resolves the queue and approval-process providers once
		/// here so every later lazy load reuses them.
		/// </summary>
		public ApprovalQueueImpl(IQueue queue)
		{
			Guard.VerifyArgumentNotNull(queue, "queue");

			_queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
			_approvalQueue = queue;

			_approvalProcProvider = ServiceProvider.GetRequiredService<IApprovalProcessProvider>();

		}

		/// <summary>Gets an empty list. </summary>
		private static readonly UserInfoList _emptyUserInfoList = new UserInfoList();
		/// <summary>
		/// Shared empty results handed out by the assignment members below; every instance returns
		/// these same objects instead of allocating new ones per call.
		/// </summary>
		private static readonly CoreObjectList<IUserGroupInfo> _emptyUserGroupInfoList = new CoreObjectList<IUserGroupInfo>();
		private static readonly CoreObjectList<IRole> _emptyRoleList = new CoreObjectList<IRole>();
		private static readonly List<String> _emptyNames = new List<String>();

		public IQueue ApprovalQueue { get { return _approvalQueue; } }

		public Meldanix.Workflow.WAM.IApprovalProcess ApprovalProcess
		{
			get
			{
				// Double-checked locking: the outer null test skips the lock once the process is
				// cached, and the inner test stops a second thread that also saw null from loading
				// it again.
				if (_approvalProcess == null)
				{
					lock (_lock)
					{
						if (_approvalProcess == null)
						{
							// An id of 0 means the property was absent, so the provider is not
							// asked and the code falls through to the exception; a failed lookup
							// is not cached, so the next read tries again.
							if (ApprovalProcessId > 0)
							{
								_approvalProcess = _approvalProcProvider.GetApprovalProcess(_approvalQueue.DataSourceName, ApprovalProcessId);
							}

							if (_approvalProcess == null)
							{
								// For example, with no ApprovalProcessID on queue 12 named
								// Payables the message ends "(id 0) for Approval Queue [12]
								// Payables", using ToString.
								throw new InvalidConfigurationException(string.Format("Missing or Invalid Approval Process (id {0}) for Approval Queue {1}", ApprovalProcessId, this));
							}
						}
					}
				}

				return _approvalProcess;
			}
		}

		/// <summary>Error state queue used when work is returned to an agent in some unusual occurrence that creates uncertainty about the state of work.</summary>
		public IQueue ErrorQueue
		{
			get
			{
				// Same load-or-throw pattern as ApprovalProcess, through the queue provider and
				// ErrorQueueId; all lazy members share _lock, so loading one waits for any other
				// load in progress on this instance.
				if (_errorQueue == null)
				{
					lock (_lock)
					{
						if (_errorQueue == null)
						{
							if (ErrorQueueId > 0)
							{
								_errorQueue = _queueProvider.GetQueue(_approvalQueue.DataSourceName, ErrorQueueId);
							}

							if (_errorQueue == null)
							{
								throw new InvalidConfigurationException(string.Format("Missing or Invalid Error Queue (id {0}) for Approval Queue {1}", ErrorQueueId, this));
							}
						}
					}
				}

				return _errorQueue;
			}
		}

		/// <summary>Queue used when work is approved</summary>
		public IQueue ApprovedQueue
		{
			get
			{
				// Same load-or-throw pattern, keyed by ApprovedQueueId.
				if (_approvedQueue == null)
				{
					lock (_lock)
					{
						if (_approvedQueue == null)
						{
							if (ApprovedQueueId > 0)
							{
								_approvedQueue = _queueProvider.GetQueue(_approvalQueue.DataSourceName, ApprovedQueueId);
							}

							if (_approvedQueue == null)
							{
								throw new InvalidConfigurationException(string.Format("Missing or Invalid Approved Queue (id {0}) for Approval Queue {1}", ApprovedQueueId, this));
							}
						}
					}
				}

				return _approvedQueue;
			}
		}

		/// <summary>Queue used when work is auto-approved</summary>
		public IQueue AutoApprovedQueue
		{
			get
			{
				// Same load-or-throw pattern, keyed by AutoApprovedQueueId.
				if (_autoApprovedQueue == null)
				{
					lock (_lock)
					{
						if (_autoApprovedQueue == null)
						{
							if (AutoApprovedQueueId > 0)
							{
								_autoApprovedQueue = _queueProvider.GetQueue(_approvalQueue.DataSourceName, AutoApprovedQueueId);
							}

							if (_autoApprovedQueue == null)
							{
								throw new InvalidConfigurationException(string.Format("Missing or Invalid Auto-approved Queue (id {0}) for Approval Queue {1}", AutoApprovedQueueId, this));
							}
						}
					}
				}

				return _autoApprovedQueue;
			}
		}

		/// <summary>Queue used when work is rejected.</summary>
		public IQueue RejectedQueue
		{
			get
			{
				// Same load-or-throw pattern, keyed by RejectedQueueId.
				if (_rejectedQueue == null)
				{
					lock (_lock)
					{
						if (_rejectedQueue == null)
						{
							if (RejectedQueueId > 0)
							{
								_rejectedQueue = _queueProvider.GetQueue(_approvalQueue.DataSourceName, RejectedQueueId);
							}

							if (_rejectedQueue == null)
							{
								throw new InvalidConfigurationException(string.Format("Missing or Invalid Rejected Queue (id {0}) for Approval Queue {1}", RejectedQueueId, this));
							}
						}
					}
				}

				return _rejectedQueue;
			}
		}

		/// <summary>Gets the default destination queue used as th APM default destination to return to when the approval process cannot determine an approved destination for an Agent.</summary>
		public IQueue DefaultDestinationQueue
		{
			get
			{
				// Same load-or-throw pattern, keyed by DefaultDestinationQueueId.
				if (_defaultDestinationQueue == null)
				{
					lock (_lock)
					{
						if (_defaultDestinationQueue == null)
						{
							if (DefaultDestinationQueueId > 0)
							{
								_defaultDestinationQueue = _queueProvider.GetQueue(_approvalQueue.DataSourceName, DefaultDestinationQueueId);
							}

							if (_defaultDestinationQueue == null)
							{
								throw new InvalidConfigurationException(string.Format("Missing or Invalid Default Destination Queue (id {0}) for Approval Queue {1}", DefaultDestinationQueueId, this));
							}
						}
					}
				}

				return _defaultDestinationQueue;
			}
		}

		/// <summary>Gets the pre-assignment WorkTaskList for this Approval Queue.</summary>
		public ITaskList PreAssignmentWorkTaskList
		{
			get
			{
				if (_preAssignmentWorkTaskList == null)
				{
					lock (_lock)
					{
						// Unlike the queue getters, an id of 0 or a failed lookup is not an error:
						// the getter returns null, which GetDescendantTaskLists relies on to skip
						// the list; the task-list provider is resolved on each load rather than
						// kept in a field.
						if (_preAssignmentWorkTaskList == null && PreAssignmentWorkTaskListId > 0)
						{
							var taskListProvider = ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.ITaskListProvider>();
							_preAssignmentWorkTaskList = taskListProvider.GetTaskList(_approvalQueue.DataSourceName, PreAssignmentWorkTaskListId);
						}
					}
				}

				return _preAssignmentWorkTaskList;
			}
		}

		/// <summary>Gets the post-assignment WorkTaskList for this Approval Queue.</summary>
		public ITaskList PostAssignmentWorkTaskList
		{
			get
			{
				if (_postAssignmentWorkTaskList == null)
				{
					lock (_lock)
					{
						// Same null-on-missing pattern as the pre-assignment list, keyed by
						// PostAssignmentWorkTaskListId.
						if (_postAssignmentWorkTaskList == null && PostAssignmentWorkTaskListId > 0)
						{
							var taskListProvider = ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.ITaskListProvider>();
							_postAssignmentWorkTaskList = taskListProvider.GetTaskList(_approvalQueue.DataSourceName, PostAssignmentWorkTaskListId);
						}
					}
				}

				return _postAssignmentWorkTaskList;
			}
		}

		/// <summary>Gets the approval process ID assigned via the 'ApprovalProcessID' property. Returns 0 if not set. </summary>
		long ApprovalProcessId
		{
			get
			{
				EnsureIdsInPropertiesRetrieved();
				return _approvalProcessId;
			}
		}

		/// <summary>
		/// Each id getter calls EnsureIdsInPropertiesRetrieved before returning its field, so the
		/// object getters above never see an id that has not been read from the queue properties.
		/// </summary>
		long ErrorQueueId
		{
			get
			{
				EnsureIdsInPropertiesRetrieved();
				return _errorQueueId;
			}
		}

		long ApprovedQueueId
		{
			get
			{
				EnsureIdsInPropertiesRetrieved();
				return _approvedQueueId;
			}
		}

		long AutoApprovedQueueId
		{
			get
			{
				EnsureIdsInPropertiesRetrieved();
				return _autoApprovedQueueId;
			}
		}

		long RejectedQueueId
		{
			get
			{
				EnsureIdsInPropertiesRetrieved();
				return _rejectedQueueId;
			}
		}

		long DefaultDestinationQueueId
		{
			get
			{
				EnsureIdsInPropertiesRetrieved();
				return _defaultDestinationQueueId;
			}
		}

		long PreAssignmentWorkTaskListId
		{
			get
			{
				EnsureIdsInPropertiesRetrieved();
				return _preAssignmentWorkTaskListId;
			}
		}
		long PostAssignmentWorkTaskListId
		{
			get
			{
				EnsureIdsInPropertiesRetrieved();
				return _postAssignmentWorkTaskListId;
			}
		}

		public ICoreObjectList<IUserInfo> GetUsersAssignedToWorkItem(ISession session, IWorkItem workItem)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(workItem);

			// Returns an empty list wrapped by an identity conversion from UserInfo to IUserInfo;
			// a new wrapper is built on each call over the shared empty list.
			return new CoreObjectListConverter<IUserInfo, UserInfo>
				(
					(o) => o,
					_emptyUserInfoList
				);
		}

		public ICoreObjectList<IUserGroupInfo> GetUserGroupsAssignedToWorkItem(ISession session, IWorkItem workItem)
		{

			Guard.DoNotVerify(session);
			Guard.DoNotVerify(workItem);

			return _emptyUserGroupInfoList;
		}

		public ICoreObjectList<IRole> GetRolesAssignedToWorkItem(Meldanix.ISession session, IWorkItem workItem)
		{

			Guard.DoNotVerify(session);
			Guard.DoNotVerify(workItem);

			return _emptyRoleList;
		}

		/// <summary>
		/// Returns false because no assignee is recorded for this queue, so none can be found.
		/// </summary>
		public bool CheckWorkItemAssignment(ISession session, IWorkItem workItem, Int64 assigneeID)
		{

			Guard.DoNotVerify(session);
			Guard.DoNotVerify(workItem);
			Guard.DoNotVerify(assigneeID);

			return false;
		}

		/// <summary>
		/// Returns false: there is no stored assignment to remove.
		/// </summary>
		public bool RemoveWorkItemAssignment(ISession session, IWorkItem workItem, Int64 assigneeID)
		{

			Guard.DoNotVerify(session);
			Guard.DoNotVerify(workItem);
			Guard.DoNotVerify(assigneeID);

			return false;
		}

		/// <summary>
		/// Returns false whatever forceRemove is set to.
		/// </summary>
		public bool RemoveAllWorkItemAssignments(ISession session, IWorkItem workItem, bool forceRemove)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(workItem);

			return false;
		}

		/// <summary>
		/// Accepts the assignment ids but stores nothing.
		/// </summary>
		public void SaveAssignments(ISession session, IWorkItem workItem, IEnumerable<Int64> assignmentIds)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(workItem);
			Guard.DoNotVerify(assignmentIds);
		}

		public IEnumerable<Int64> GetAssignmentIDsInternal(ISession session, IWorkItem workItem)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(workItem);

			return Enumerable.Empty<Int64>();
		}

		public List<string> GetAssignmentNamesInternal(ISession session, IWorkItem workItem)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(workItem);

			return _emptyNames;
		}

		/// <summary>
		/// Does nothing; reassignType is not read.
		/// </summary>
		public void ReassignWorkItemInternal(ISession session, IWorkItem workItem, Int64 existingID, Int64 newID, ReassignType reassignType)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(workItem);
			Guard.DoNotVerify(existingID);
			Guard.DoNotVerify(newID);
		}

		public TaskExecutionResult RebalanceWorkItemInternal(
			ISession session,
			IWorkItem workItem,
			IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(workItem);
			Guard.DoNotVerify(allowedSuspendedTaskTypes);

			// Rebalancing yields TaskExecutionResult.None, so no suspended task is produced here.
			return TaskExecutionResult.None;
		}

		/// <summary>Load Approval Queue properties on demand from DataSource. </summary>
		void EnsureIdsInPropertiesRetrieved()
		{
			if (_retrievedIdsFromProperties == false)
			{
				// Reads all eight ids in one pass under _lock; a missing property yields 0, which
				// the getters treat as unset (the queue and process getters throw, the task-list
				// getters return null).
				lock (_lock)
				{
					if (_retrievedIdsFromProperties == false)
					{
						// Properties is read once into a local so every id in this pass comes from
						// the same property set.
						IConfigurationProperties props = _approvalQueue.Properties;
						_approvalProcessId = props.GetPropertyAsLong("ApprovalProcessID", 0);
						_errorQueueId = props.GetPropertyAsLong("ErrorQueueID", 0);
						_approvedQueueId = props.GetPropertyAsLong("ApprovedQueueID", 0);
						_autoApprovedQueueId = props.GetPropertyAsLong("AutoApprovedQueueID", 0);
						_rejectedQueueId = props.GetPropertyAsLong("RejectedQueueID", 0);
						_defaultDestinationQueueId = props.GetPropertyAsLong("DefaultDestinationQueueID", 0);
						_preAssignmentWorkTaskListId = props.GetPropertyAsLong("PreAssignmentWorkTaskListID", 0);
						_postAssignmentWorkTaskListId = props.GetPropertyAsLong("PostAssignmentWorkTaskListID", 0);
					}
				}
			}
		}
		/// <summary>Evaluates the passed in content against the ApprovalQueue.</summary>
		internal Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.SuspendedTask QueueVarietyAddContentHandler(Session session, IWorkItem workItem, AddWorkItemSettings addItemToQueueOptions)
		{
			// Arguments are checked before the license is acquired, so bad input fails without
			// taking a license.
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(workItem, "content");
			Guard.VerifyArgumentNotNull(addItemToQueueOptions, "addItemToQueueOptions");

			//Ensure we can launch necessary workflow agents with this server
			LicenseManager.GetLicenseManager(session.DataSourceName).AcquireServerLicense(session, ServerProductCode.WorkflowAgent);

			//Create the SuspendedEvaluateApprovalQueue task to take it from here (holds on to a reference of the queue's context)
			var queueEvaluateTask = new SuspendedEvaluateApprovalQueue(session, _approvalQueue, workItem, addItemToQueueOptions);

			//Trigger the evaluation.  The result is a SuspendedTask or null.
			return queueEvaluateTask.Evaluate();
		}

		public ISuspendedTask Evaluate
			(
				ISession session,
				IWorkItem workItem,
				IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes,
				Meldanix.Workflow.PropertyBags.IScopedPropertyBag scopedProperties
			)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(workItem);
			Guard.DoNotVerify(allowedSuspendedTaskTypes);
			Guard.DoNotVerify(scopedProperties);

			//Delegate to the Approval Process
			return this.ApprovalProcess.Evaluate(session, _approvalQueue, workItem, allowedSuspendedTaskTypes, scopedProperties);
		}

		/// <summary>
		/// Iterator: nothing is loaded until enumeration starts; a non-null list is read twice, but
		/// the second read returns the cached value, and a null list is skipped.
		/// </summary>
		public IEnumerable<ITaskList> GetDescendantTaskLists()
		{
			if (PreAssignmentWorkTaskList != null)
			{
				yield return PreAssignmentWorkTaskList;
			}
			if (PostAssignmentWorkTaskList != null)
			{
				yield return PostAssignmentWorkTaskList;
			}
		}

		public override string ToString()
		{
			// Used in the configuration error messages; queue ID 12 named Payables gives "[12]
			// Payables".
			return string.Format("[{0}] {1}", _approvalQueue.ID, _approvalQueue.Name);
		}

		/// <summary>
		/// Single lock guarding every lazy load and the property read, so these loads on one
		/// instance run one at a time.
		/// </summary>
		protected object _lock = new object();
		private readonly Meldanix.Workflow.Providers.IQueueProvider _queueProvider;

		private readonly IQueue _approvalQueue;

		/// <summary>
		/// Checked by EnsureIdsInPropertiesRetrieved before and after taking the lock; the property
		/// read runs while it is false.
		/// </summary>
		private bool _retrievedIdsFromProperties = false;
		/// <summary>
		/// Ids read from the queue properties, 0 when a property is absent.
		/// </summary>
		private Int64 _approvalProcessId;
		private Int64 _errorQueueId;
		private Int64 _approvedQueueId;
		private Int64 _autoApprovedQueueId;
		private Int64 _rejectedQueueId;
		private Int64 _defaultDestinationQueueId;
		private Int64 _preAssignmentWorkTaskListId;
		private Int64 _postAssignmentWorkTaskListId;

		/// <summary>
		/// Cached results of the lazy getters: null until loaded, and left null when a load fails.
		/// </summary>
		private IApprovalProcess _approvalProcess;
		private IQueue _errorQueue;
		private IQueue _approvedQueue;
		private IQueue _autoApprovedQueue;
		private IQueue _rejectedQueue;
		private IQueue _defaultDestinationQueue;
		private ITaskList _preAssignmentWorkTaskList;
		private ITaskList _postAssignmentWorkTaskList;

		private IApprovalProcessProvider _approvalProcProvider;
	}
}
