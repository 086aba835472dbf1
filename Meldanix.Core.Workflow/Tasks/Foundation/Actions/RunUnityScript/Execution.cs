/*
 * Runs a configured Unity script as a workflow action, either once on the current work item or on
 * each related work item in turn. Execute checks the configuration and calls InternalExecute for
 * each item. InternalExecute finds the script by a fixed ID or from a property value, then either
 * runs it on the server or builds a suspended task so the client can run it. When a client suspend
 * happens inside the related-item loop, the enumerator is stored on the suspended task, and Resume
 * continues the loop from the next item. The session cache counter
 * UnityScriptClientSideExecutionDepth goes up on each client suspend and down on each resume.
 */
namespace Meldanix.Core.Workflow.Tasks.Foundation.Actions.RunUnityScript;

using System;

using Meldanix;
using Meldanix.Common;
using Meldanix.Core.Unity;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RunUnityScript;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Core.Security;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

internal class Execution : ExecutionBase<
	Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RunUnityScript.Configuration, Meldanix.Workflow.IWorkItem>
{
	/// <summary>
	/// Used for property bag lookup and for fetching the related work items.
	/// </summary>
	private readonly ITaskExecutionUtils _taskExecutionUtils;
	/// <summary>
	/// Turns property bags into strings that are stored on a suspended task.
	/// </summary>
	private readonly IXmlPropertyBagTransform _xmlPropertyBagTransform;
	/// <summary>
	/// Turns the bag changes returned from client execution back into changes in Resume.
	/// </summary>
	private readonly IPropertyBagChangesSerialization _propertyBagChangesSerialization;
	/// <summary>
	/// Reads the property that names the script when GetScriptFromProperty is set.
	/// </summary>
	private readonly IPropertyBagService _propertyBagService;

	public Execution(ITaskExecutionUtils taskExecutionUtils, IXmlPropertyBagTransform xmlPropertyBagTransform,
		IPropertyBagChangesSerialization propertyBagChangesSerialization, IPropertyBagService propertyBagService)
	{
		Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils", null);
		Guard.VerifyArgumentNotNull(xmlPropertyBagTransform, "xmlPropertyBagTransform", null);
		Guard.VerifyArgumentNotNull(propertyBagChangesSerialization, "propertyBagChangesSerialization", null);
		Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService", null);
		this._taskExecutionUtils = taskExecutionUtils;
		this._xmlPropertyBagTransform = xmlPropertyBagTransform;
		this._propertyBagChangesSerialization = propertyBagChangesSerialization;
		this._propertyBagService = propertyBagService;
	}

	public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration,
		ITaskExecutionArgs args)
	{
		Guard.VerifyArgumentNotNull(sessionIn, "sessionIn", null);
		Guard.VerifyArgumentNotNull(item, "item", null);
		Guard.VerifyArgumentNotNull(configuration, "configuration", null);
		Guard.VerifyArgumentNotNull(args, "args", null);
		Session session = (Session)sessionIn;
			
		// A usable configuration has either a nonzero ScriptID or a non-empty property name,
		// depending on GetScriptFromProperty. For example, GetScriptFromProperty false with
		// ScriptID 0 fails here before any item is touched.
		if ((!configuration.GetScriptFromProperty && configuration.ScriptID == 0) ||
		    (configuration.GetScriptFromProperty && string.IsNullOrEmpty(configuration.ScriptPropertyName)))
		{
			throw new TaskTypeConfigurationException("Unity script was not configured");
		}

		ExecutionResult result = ExecutionResult.None;

		if (configuration.RelatedConfiguration == null)
		{
			// With no related configuration there is no loop to stop, so the unsupported-client
			// flag is discarded.
			result = this.InternalExecute(session, item, queue, configuration, args, out _);
		}
		else
		{
			// If the enumeration yields no items, the status stays Error and the result stays
			// None.
			args.LastExecutionStatus = LastExecutionStatus.Error;
			IRelatedWorkItemResults relatedItems = null;
			try
			{
				relatedItems = this._taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true,
					args, configuration.RelatedConfiguration);

				// result holds the last item's outcome, so a finished loop of server scripts
				// returns None.
				while (relatedItems.MoveNext())
				{
					IWorkItem relatedDocument = relatedItems.Current;
					result = this.InternalExecute(session, relatedDocument, queue, configuration, args,
						out bool clientScriptNotSupported);
					// A suspend leaves the loop by returning. BreakAll or an unsupported client
					// script breaks out, and the method returns after the finally block has
					// disposed the enumerator.
					if (result == ExecutionResult.BreakAll
					    || result.Type == ExecutionResultType.SuspendTask
					    || clientScriptNotSupported)
					{
						// The enumerator moves to the suspended task, so the finally block must
						// not dispose it; Resume takes it over from here.
						if (result.Type == ExecutionResultType.SuspendTask)
						{
							((ExecuteUnityScriptSuspendedTask)result.SuspendedTask).RelatedItems = relatedItems;
						}
						else
						{
							break;
						}

						return result;
					}
				}
			}
			finally
			{
				// If script failed or we ended up exiting early and stopping execution,
				// we need to cleanup the related documents enumerator
				if (result.Type != ExecutionResultType.SuspendTask && relatedItems != null)
				{
					relatedItems.Dispose();
				}
			}
		}

		// Either the single-item result or the last related item's result, or None if there were
		// no related items.
		return result;
	}

	/// <summary>
	/// Called when client-side execution of a suspended script returns. It brings back the client's
	/// property bag changes and, for related items, continues the loop that the suspend
	/// interrupted.
	/// </summary>
	public override ExecutionResult Resume(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration,
		ITaskExecutionArgs args, ISuspendedTask resumedTaskIn)
	{
		Guard.VerifyArgumentNotNull(sessionIn, "sessionIn", null);
		Guard.VerifyArgumentNotNull(item, "item", null);
		Guard.VerifyArgumentNotNull(configuration, "configuration", null);
		Guard.VerifyArgumentNotNull(args, "args", null);
		Guard.VerifyArgumentNotNull(resumedTaskIn, "resumedTaskIn", null);
		Session session = (Session)sessionIn;
		ExecuteUnityScriptSuspendedTask resumedTask = (ExecuteUnityScriptSuspendedTask)resumedTaskIn;
			
		// Update the cache indicating we are resuming client side execution
		if (session.Cache.ContainsKey(CacheKey.UnityScriptClientSideExecutionDepth))
		{
			// The counter only goes down if the key exists; a missing key is left missing.
			int currentExecutionDepth = (int)session.Cache.GetItem(CacheKey.UnityScriptClientSideExecutionDepth);
			session.Cache.AddItem(CacheKey.UnityScriptClientSideExecutionDepth, currentExecutionDepth - 1, true);
		}

		ExecutionResult result = ExecutionResult.None;

		// EndTask stops the workflow run. No client bag changes are applied, and any remaining
		// related items are dropped by disposing the stored enumerator.
		if (resumedTask.Result == SuspendedTaskResult.EndTask)
		{
			result = ExecutionResult.BreakAll;
			if (configuration.RelatedConfiguration != null && resumedTask.RelatedItems != null)
			{
				resumedTask.RelatedItems.Dispose();
			}
		}
		else
		{
			args.LastExecutionStatus = resumedTask.ScriptExecuteResult
				? LastExecutionStatus.Success
				: LastExecutionStatus.Error;
			// Session and scoped changes are applied before the loop continues, so later related
			// items see the values the client script left.
			args.SessionPropertyBag.ApplyChanges(this._propertyBagChangesSerialization.Deserialize(resumedTask.SessionPropertyBag));
			args.ScopedPropertyBag.ApplyChanges(
				this._propertyBagChangesSerialization.Deserialize(resumedTask.ScopedPropertyBag));
			// The persistent bag is fetched for the work item recorded at suspend time, not for
			// item. This only happens for lifecycle tasks when the client returned a non-blank
			// payload.
			if (args.Task.LifeCycleID > 0 && !string.IsNullOrWhiteSpace(resumedTask.PersistentPropertyBag))
			{
				this._taskExecutionUtils
					.PropertyBags.GetPropertyBag(session, PropertyBagType.WorkItemPersistent, resumedTask.PersistentPropertyBagWorkItem,
						args)
					.ApplyChanges(
						this._propertyBagChangesSerialization.Deserialize(
							resumedTask.PersistentPropertyBag));
			}

			if (configuration.Refresh)
			{
				args.WorkflowTrace.Write("Refreshing Work item [{0}] {1} after script execution", item.ID, item.Name);
				item.Refresh();
			}

			// MoveNext on the stored enumerator moves on from the item that caused the suspend, so
			// that item is not run twice.
			if (configuration.RelatedConfiguration != null)
			{
				IRelatedWorkItemResults relatedDocuments = null;

				try
				{
					relatedDocuments = resumedTask.RelatedItems;
					while (relatedDocuments.MoveNext())
					{
						IWorkItem relatedDocument = relatedDocuments.Current;
						result = this.InternalExecute(session, relatedDocument, queue, configuration, args,
							out bool clientScriptNotSupported);
						// Another client suspend hands the enumerator on. BreakAll or an unsupported
						// client script stops the loop, and server scripts move on to the next item.
						if (result.Type == ExecutionResultType.SuspendTask)
						{
							((ExecuteUnityScriptSuspendedTask)result.SuspendedTask).RelatedItems =
								relatedDocuments;
							return result;
						}

						if (result == ExecutionResult.BreakAll || clientScriptNotSupported)
						{
							break;
						}
					}
				}
				finally
				{
					// If it succeeded execution and we did not end up suspending to do another document
					// we need to cleanup the related documents enumerator
					if (result.Type != ExecutionResultType.SuspendTask && relatedDocuments != null)
					{
						relatedDocuments.Dispose();
					}
				}
			}
		}

		// BreakAll for EndTask. Otherwise None, unless the last related item returned another
		// value.
		return result;
	}

	/// <summary>
	/// Resolves the script and handles one work item. It returns BreakAll when the script cannot be
	/// found, a suspend result for client scripts, and None otherwise. It sets
	/// clientScriptNotSupported so the caller's loop can stop.
	/// </summary>
	private ExecutionResult InternalExecute(Session session, IWorkItem document, IQueue queue,
		Configuration configuration, ITaskExecutionArgs args, out bool clientScriptNotSupported)
	{
		clientScriptNotSupported = false;
		// The status stays Error on every path except a successful server run.
		args.LastExecutionStatus = LastExecutionStatus.Error;
		// GetWorkflowUnityScript reports through this ref flag whether the script must run on the
		// client.
		bool isClient = false;
		ScriptedOperation unityScript;
		if (configuration.GetScriptFromProperty)
		{
			IPropertyBag propertyBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, document, args);

			if (this._propertyBagService.TryGetProperty(propertyBag, args.WorkflowTrace, configuration.ScriptPropertyName, out string scriptSpecifier))
			{
				// The trimmed value chooses the lookup. For example, " 42 " becomes "42" and
				// parses as ID 42, while text that does not parse as a long is passed to the
				// string overload.
				scriptSpecifier = scriptSpecifier.Trim();
				if (!string.IsNullOrEmpty(scriptSpecifier))
				{
					if (long.TryParse(scriptSpecifier, out long parsedID))
					{
						unityScript = ExecutionUtils.GetWorkflowUnityScript(session, parsedID, ref isClient);
					}
					else
					{
						unityScript = ExecutionUtils.GetWorkflowUnityScript(session, scriptSpecifier, ref isClient);
					}
				}
				else
				{
					unityScript = null;
				}
			}
			else
			{
				unityScript = null;
			}

			if (unityScript == null)
			{
				args.WorkflowTrace.Write(WorkflowTraceLevel.Production, "Unity Script could not be found based on workflow property value '{0}'",
					scriptSpecifier);
				// A missing script returns BreakAll, which ends the related loop in Execute.
				return ExecutionResult.BreakAll;
			}
		}
		else
		{
			unityScript = ExecutionUtils.GetWorkflowUnityScript(session, configuration.ScriptID, ref isClient);
			if (unityScript == null)
			{
				args.WorkflowTrace.Write(WorkflowTraceLevel.Production, "Unity Script ID {0} not found", configuration.ScriptID);
				return ExecutionResult.BreakAll;
			}
		}

		if (isClient)
		{
			// This returns None rather than BreakAll; the out flag alone tells the related loop in
			// Execute to stop.
			if (!args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.ExecuteUnityScript))
			{
				args.WorkflowTrace.Write("Client side Unity Scripts are not supported in this context");
				clientScriptNotSupported = true;
				return ExecutionResult.None;
			}

			// Update the cache indicating we are suspending for client side execution
			try
			{
				// The counter is created as 1 or increased by one. For example, two suspends
				// before any resume leave it at 2.
				if (session.Cache.ContainsKey(CacheKey.UnityScriptClientSideExecutionDepth))
				{
					int currentExecutionDepth = (int)session.Cache.GetItem(CacheKey.UnityScriptClientSideExecutionDepth);
					session.Cache.AddItem(CacheKey.UnityScriptClientSideExecutionDepth, currentExecutionDepth + 1, true);
				}
				else
				{
					session.Cache.AddItem(CacheKey.UnityScriptClientSideExecutionDepth, 1);
				}

				// The snapshot holds everything Resume needs: the script, the batch count, the
				// queue ID (0 when there is no queue) and the session and scoped bags as strings.
				ExecuteUnityScriptSuspendedTask suspendedTask = new ExecuteUnityScriptSuspendedTask(document);
				suspendedTask.UnityScriptID = unityScript.ID;
				suspendedTask.BatchItemsRemaining = args.BatchItemsRemaining;
				suspendedTask.QueueID = (queue == null) ? 0 : queue.ID;
				suspendedTask.SessionPropertyBag = args.SessionPropertyBag.Transform<string>(this._xmlPropertyBagTransform);
				suspendedTask.ScopedPropertyBag = args.ScopedPropertyBag.Transform<string>(this._xmlPropertyBagTransform);
				// The persistent bag is only saved for lifecycle tasks. Its work item and
				// lifecycle ID are stored so Resume fetches the same bag.
				if (args.Task.LifeCycleID > 0)
				{
					IWorkItemPersistentPropertyBag workItemPersistentPropertyBag =
						(IWorkItemPersistentPropertyBag)this._taskExecutionUtils.PropertyBags.GetPropertyBag(session,
							PropertyBagType.WorkItemPersistent, document, args);
					if (workItemPersistentPropertyBag != null)
					{
						suspendedTask.PersistentPropertyBag = workItemPersistentPropertyBag.Transform<string>(this._xmlPropertyBagTransform);
						suspendedTask.PersistentPropertyBagWorkItem = workItemPersistentPropertyBag.WorkItem;
						suspendedTask.PersistentPropertyBagLifeCycleID = workItemPersistentPropertyBag.LifeCycleID;
					}
				}

				// The work item's security clearances are attached in serializable form so they
				// travel with the suspended task.
				var securityClearances = WorkflowSecurityClearance.For(session, document, false)
						.CreateUnmanagedClearance().AsSerializable();
				suspendedTask.SecurityClearances = EnumerableUtils.AsEnumerable<IWorkflowSecurityClearanceBroker>(securityClearances);
				return new ExecutionResult(suspendedTask);
			}
			catch (Exception)
			{
				// On any failure the whole counter is removed, not just reduced by one, and the
				// exception is rethrown.
				if (session.Cache.ContainsKey(CacheKey.UnityScriptClientSideExecutionDepth))
				{
					session.Cache.RemoveItem(CacheKey.UnityScriptClientSideExecutionDepth, true);
				}

				throw;
			}
		}

		args.WorkflowTrace.Write("Executing Unity Script {0} '{1}' on Work Item {2}...", unityScript.ID, unityScript.Name,
			document.IdentificationStringShort);

		// The persistent bag is passed only for lifecycle tasks; otherwise null is passed.
		bool scriptSucceeded = Module.ExecuteUnityScript(session, document, args.BatchItemsRemaining, queue,
			(IPropertyBag)args.ScopedPropertyBag,
			(args.Task.LifeCycleID > 0)
				? this._taskExecutionUtils.PropertyBags.GetPropertyBag(session, PropertyBagType.WorkItemPersistent,
					document, args)
				: null, unityScript.ID, true);

		args.LastExecutionStatus = scriptSucceeded ? LastExecutionStatus.Success : LastExecutionStatus.Error;
		if (configuration.Refresh)
		{
			args.WorkflowTrace.Write("Refreshing Work item [{0}] {1} after script execution", document.ID, document.Name);
			document.Refresh();
		}

		// A server run always returns None whether or not it succeeded; the outcome is reported
		// only through LastExecutionStatus.
		return ExecutionResult.None;
	}
}
