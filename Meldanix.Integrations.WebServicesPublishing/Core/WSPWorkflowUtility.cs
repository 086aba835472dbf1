/*
 * Runs one ad-hoc workflow task on one document in a queue and reports whether it went through
 * cleanly. ExecuteWorkflowTask resolves the queue, task and document by ID. ExecuteTask builds the
 * execution settings and, when properties are given, a scoped property bag, then ExecuteAdHocTask
 * runs the task through the task execution service. The class-wide UserInterfaceKey ties suspended
 * tasks to a session cache: each run first pops and aborts any task cached under that key, and a
 * run that suspends pushes its task there.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Workflow;
using Meldanix.Integrations.Server;
using Meldanix.Common.Core;
using System.Linq;
using Meldanix.Workflow.Services;
using Workflow = Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.TaskExecution;
using Meldanix.Workflow.PropertyBags;
using System.Diagnostics;
using Meldanix.Workflow.Providers;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
	public static partial class WSPWorkflowUtility
	{
		/// <summary>
		/// Created once when the class is first used and then shared by every call; the cache calls
		/// pair it with the session.
		/// </summary>
		static System.Guid UserInterfaceKey = System.Guid.NewGuid();

		public static bool ExecuteWorkflowTask(Session session, long queueId, long adHocTaskId, long dochandle, DisposableConcurrentDictionary<string, object> propertybag)
		{
            // Retrieve the selected queue and task
            IQueue queue = ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue(session, queueId);

			EISServiceUtil.VerifyArgumentNotNull(queue, "Queue", queueId);

			// The task is searched for only among this queue's ad-hoc user tasks.
			ITaskList adHocUserTask = queue.GetAdHocUserTasks(session).Find(adHocTaskId);
			EISServiceUtil.VerifyArgumentNotNull(adHocUserTask, "Ad Hoc UserTask", adHocTaskId);			

			Meldanix.Core.Document document = Meldanix.Core.Document.FromID(session, dochandle);

			EISServiceUtil.VerifyArgumentNotNull(document, "Document", dochandle);
			
			return ExecuteTask(session, queue, adHocUserTask, document, propertybag);
		}

		/// <summary>
		/// Runs the ad-hoc task on the document in the queue, with the caller's properties in a scoped
		/// property bag. True when the document was executed on: not missing from the queue, not
		/// locked or owned elsewhere, and the task not left suspended.
		/// </summary>
		private static bool ExecuteTask(Session session, IQueue queue, ITaskList adHocTask, Meldanix.Core.Document document, DisposableConcurrentDictionary<string, object> propertybag)
		{
			IScopedPropertyBag scopedPropertyBag;
			TaskExecutionSettings settings = InitializeTaskExecutorOptions(session, propertybag, out scopedPropertyBag);
			// The single document is wrapped as a one-element work-item array.
			TaskExecutionResult result = ExecuteAdHocTask(session, new Workflow.IWorkItem[] { document }, queue, adHocTask, settings, UserInterfaceKey);
			return result.SuspendedTask == null
				&& (result.FailedNotInQueueWorkItems == null || result.FailedNotInQueueWorkItems.Count == 0)
				&& (result.FailedLockWorkItems == null || !result.FailedLockWorkItems.Any())
				&& (result.FailedTakeOwnshipWorkItems == null || result.FailedTakeOwnshipWorkItems.Count == 0);
		}

		private static TaskExecutionSettings InitializeTaskExecutorOptions(Session session, DisposableConcurrentDictionary<string, object> propertybag, out IScopedPropertyBag scopedPropertyBag)
		{
			TaskExecutionSettings settings = new TaskExecutionSettings();
			settings.AllowedSuspendedTaskTypes = Enumerable.Empty<SuspendedTaskType>();
			settings.ValidateWorkItemsInQueue = true;
			// With this false, a lock is expected to show up in the result rather than be thrown,
			// and ExecuteTask counts any FailedLockWorkItems as failure.
			settings.ThrowOnWorkItemLocked = false;
			// Without caller properties, the settings keep their default ScopedPropertyBag and the
			// out value is null.
			if (propertybag != null)
			{
				scopedPropertyBag = CreateUserProperties(session, propertybag);
				settings.ScopedPropertyBag = scopedPropertyBag;
			}
			else
			{
				scopedPropertyBag = null;
			}
			return settings;
		}

		private static IScopedPropertyBag CreateUserProperties(Meldanix.Core.Session session, DisposableConcurrentDictionary<string, object> propertybag)
		{
			var propBagService = Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions.GetRequiredService<IPropertyBagProvider>(ServiceProvider.Provider);
			var hasher = Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions.GetRequiredService<IPropertyBagService>(ServiceProvider.Provider);
			// A fresh bag is created with the recommended cache policy, and the session's workflow
			// trace is passed to each property write.
			var scopedPropertyBag = propBagService.CreateScopedPropertyBag(session, PropertyBagCachePolicy.RecommendedPolicy);
			Meldanix.Workflow.IWorkflowTrace trace = Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(session);
			foreach (var keyValue in propertybag)
			{
				// Keys and values are written as given, in the order the dictionary enumerates
				// them.
				hasher.SetProperty(scopedPropertyBag, trace, keyValue.Key, keyValue.Value);
			}
			return scopedPropertyBag;
		}

	
		private static TaskExecutionResult ExecuteAdHocTask(
			Session session,
			IEnumerable<Meldanix.Workflow.IWorkItem> workItems,
			IQueue queue,
			ITaskList adhocTask,
			TaskExecutionSettings settings,
			Guid userInterfaceKey)
		{
			// Abort any previously cached suspended object.
			AbortSuspendedTask(session, userInterfaceKey);

			// The items are copied to an array so the cache push below stores a fixed set.
			Workflow.IWorkItem[] itemArray = workItems.ToArray();
			TaskExecutionResult result = ServiceProvider.GetRequiredService<ITaskExecutionService>().ExecuteAdHocTask(session, workItems, queue, adhocTask, settings);
			// Only suspended results are cached, under the same key that the next run pops and
			// aborts first.
			if (result.SuspendedTask != null)
			{
				ServiceProvider.GetRequiredService<ISuspendedTaskExecutionSessionCacheService>().Push(
					session, userInterfaceKey, result.ID, queue, result.SuspendedTask, adhocTask.ID, itemArray);
			}

			return result;
		}

		public static void AbortSuspendedTask(Session session, Guid userInterfaceKey)
		{
			SuspendedTaskExecutionSessionCacheData? cachedTask =  ServiceProvider.GetRequiredService<ISuspendedTaskExecutionSessionCacheService>().Pop(session, userInterfaceKey);

			// When nothing is cached under the key, there is nothing to abort.
			if (!cachedTask.HasValue)
			{
				return;
			}

			ServiceProvider.GetRequiredService<ITaskExecutionService>().Abort(session, cachedTask.Value.SuspendedTask);
		}
    }
    
}
