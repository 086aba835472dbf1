/*
 * Runs a configured Unity script as a workflow rule on a single work item and turns its outcome
 * into True or False. Execute checks the configuration and finds the script by a fixed ID or from
 * a property value. It then either runs the script on the server or builds a suspended task
 * holding property bag snapshots so the client can run it. Resume applies the changes returned by
 * the client and maps the client's result to True or False. Like the action variant, it raises the
 * session counter UnityScriptClientSideExecutionDepth on each suspend and lowers it on each
 * resume, but it has no related-item handling.
 */
namespace Meldanix.Core.Workflow.Tasks.Foundation.Rules.RunUnityScript;

using System;

using Meldanix;
using Meldanix.Common;
using Meldanix.Core.Unity;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RunUnityScript;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;

internal class Execution : ExecutionBase<Configuration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly IXmlPropertyBagTransform _xmlPropertyBagTransform;
		private readonly IPropertyBagChangesSerialization _propertyBagChangesSerialization;
		private readonly IPropertyBagService _propertyBagService;

		/// <summary>
		/// Each dependency is checked before it is stored.
		/// </summary>
		public Execution(ITaskExecutionUtils taskExecutionUtils, IXmlPropertyBagTransform xmlPropertyBagTransform, IPropertyBagChangesSerialization propertyBagChangesSerialization, IPropertyBagService propertyBagService)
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

		public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(sessionIn, "sessionIn", null);
			Guard.VerifyArgumentNotNull(item, "item", null);
			Guard.VerifyArgumentNotNull(configuration, "configuration", null);
			Guard.VerifyArgumentNotNull(args, "args", null);
			Session session = (Session) sessionIn;

			// Either a nonzero ScriptID or a non-empty property name is required, depending on
			// GetScriptFromProperty. Otherwise a configuration exception is thrown.
			if ((!configuration.GetScriptFromProperty && configuration.ScriptID == 0) ||
			    (configuration.GetScriptFromProperty && string.IsNullOrEmpty(configuration.ScriptPropertyName)))
			{
				throw new TaskTypeConfigurationException("Unity script was not configured");
			}

			// The rule answers False, with status Error, unless a run succeeds.
			ExecutionResult result = ExecutionResult.False;
			args.LastExecutionStatus = LastExecutionStatus.Error;
			bool isClient = false;
			ScriptedOperation unityScript;
			if (configuration.GetScriptFromProperty)
			{
				IPropertyBag propertyBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);

				if (this._propertyBagService.TryGetProperty(propertyBag, args.WorkflowTrace, configuration.ScriptPropertyName, out string scriptSpecifier))
				{
					// Trimmed text that parses as a long is looked up as an ID. Any other
					// non-blank text goes to the string overload, and blank text counts as not
					// found.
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
					args.WorkflowTrace.Write(WorkflowTraceLevel.Production, "Unity Script could not be found based on workflow property value '{0}'", scriptSpecifier);
					// A missing script ends the run with BreakAll rather than answering False.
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
				// If the client cannot take this suspended task type, the rule simply answers
				// False.
				if (!args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.ExecuteUnityScript))
				{
					args.WorkflowTrace.Write("Client side Unity Scripts are not supported in this context");
					result = ExecutionResult.False;
					return result;
				}

				// The counter is raised before the try block. A failure while building the task
				// removes the key entirely and rethrows.
				if (session.Cache.ContainsKey(CacheKey.UnityScriptClientSideExecutionDepth))
				{
					int currentExecutionDepth = (int) session.Cache.GetItem(CacheKey.UnityScriptClientSideExecutionDepth);
					session.Cache.AddItem(CacheKey.UnityScriptClientSideExecutionDepth, currentExecutionDepth + 1, true);
				}
				else
				{
					session.Cache.AddItem(CacheKey.UnityScriptClientSideExecutionDepth, 1);
				}

				try
				{
					// The snapshot holds the script, the batch count, the queue ID (0 when there
					// is no queue) and the session and scoped bags as strings, so Resume can
					// restore the state.
					ExecuteUnityScriptSuspendedTask suspendedTask = new ExecuteUnityScriptSuspendedTask(item);
					suspendedTask.UnityScriptID = unityScript.ID;
					suspendedTask.BatchItemsRemaining = args.BatchItemsRemaining;
					suspendedTask.QueueID = (queue == null) ? 0 : queue.ID;
					IPropertyBag sessionPropertyBag = args.SessionPropertyBag;
					suspendedTask.SessionPropertyBag = sessionPropertyBag.Transform<string>(this._xmlPropertyBagTransform);
					suspendedTask.ScopedPropertyBag = args.ScopedPropertyBag.Transform<string>(this._xmlPropertyBagTransform);

					// The persistent bag is only saved for lifecycle tasks, together with its work
					// item and lifecycle ID.
					if (args.Task.LifeCycleID > 0)
					{
						IWorkItemPersistentPropertyBag workItemPersistentPropertyBag = (IWorkItemPersistentPropertyBag) this._taskExecutionUtils.PropertyBags.GetPropertyBag(session, PropertyBagType.WorkItemPersistent, item, args);
						if (workItemPersistentPropertyBag != null)
						{
							suspendedTask.PersistentPropertyBag = workItemPersistentPropertyBag.Transform<string>(this._xmlPropertyBagTransform);
							suspendedTask.PersistentPropertyBagWorkItem = workItemPersistentPropertyBag.WorkItem;
							suspendedTask.PersistentPropertyBagLifeCycleID = workItemPersistentPropertyBag.LifeCycleID;
						}
					}

					result = new ExecutionResult(suspendedTask);
				}
				catch (Exception)
				{
					if (session.Cache.ContainsKey(CacheKey.UnityScriptClientSideExecutionDepth))
					{
						session.Cache.RemoveItem(CacheKey.UnityScriptClientSideExecutionDepth, true);
					}
					throw;
				}
				// Returns the suspend result; the rule's True or False comes later from Resume.
				return result;
			}

			var scopedPropertyBag = args.ScopedPropertyBag;

			args.WorkflowTrace.Write("Executing script [{0}] {1} on document [{2}] {3}...", unityScript.ID, unityScript.Name, item.ID, item.Name);

			// The persistent bag is passed only for lifecycle tasks. The success flag becomes both
			// the status and the rule's answer.
			bool scriptSucceeded = Module.ExecuteUnityScript(session, item, args.BatchItemsRemaining, queue, scopedPropertyBag, (args.Task.LifeCycleID > 0) ? this._taskExecutionUtils.PropertyBags.GetPropertyBag(session, PropertyBagType.WorkItemPersistent, item, args) : null, unityScript.ID, false);
			args.LastExecutionStatus = scriptSucceeded ? LastExecutionStatus.Success : LastExecutionStatus.Error;
			result = scriptSucceeded ? ExecutionResult.True : ExecutionResult.False;

			if (configuration.Refresh)
			{
				args.WorkflowTrace.Write("Refreshing document [{0}] {1} after script execution", item.ID, item.Name);
				item.Refresh();
			}

			return result;
		}

		public override ExecutionResult Resume(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTaskIn)
		{
			Guard.VerifyArgumentNotNull(sessionIn, "sessionIn", null);
			Guard.VerifyArgumentNotNull(item, "item", null);
			Guard.VerifyArgumentNotNull(configuration, "configuration", null);
			Guard.VerifyArgumentNotNull(args, "args", null);
			Guard.VerifyArgumentNotNull(resumedTaskIn, "resumedTaskIn", null);
			Session session = (Session) sessionIn;
			ExecuteUnityScriptSuspendedTask resumedTask = (ExecuteUnityScriptSuspendedTask) resumedTaskIn;
			// Lowers the counter raised when the task was suspended; a missing key is left
			// missing.
			if (session.Cache.ContainsKey(CacheKey.UnityScriptClientSideExecutionDepth))
			{
				int currentExecutionDepth = (int) session.Cache.GetItem(CacheKey.UnityScriptClientSideExecutionDepth);
				session.Cache.AddItem(CacheKey.UnityScriptClientSideExecutionDepth, currentExecutionDepth - 1, true);
			}

			// These defaults remain for the EndTask path.
			ExecutionResult result = ExecutionResult.False;
			args.LastExecutionStatus = LastExecutionStatus.Error;

			if (resumedTask.Result == SuspendedTaskResult.EndTask)
			{
				// EndTask stops the run; client changes are discarded and the status stays Error.
				result = ExecutionResult.BreakAll;
			}
			else
			{
				// The client's session and scoped bag changes are applied before the result is
				// mapped.
				args.SessionPropertyBag.ApplyChanges(this._propertyBagChangesSerialization.Deserialize(resumedTask.SessionPropertyBag));
				args.ScopedPropertyBag.ApplyChanges(this._propertyBagChangesSerialization.Deserialize(resumedTask.ScopedPropertyBag));
				args.LastExecutionStatus = resumedTask.ScriptExecuteResult ? LastExecutionStatus.Success : LastExecutionStatus.Error;

				// Here the persistent bag is fetched for item itself, and only when the returned
				// payload is non-blank.
				if (args.Task.LifeCycleID > 0 && !string.IsNullOrWhiteSpace(resumedTask.PersistentPropertyBag))
				{
					this._taskExecutionUtils.PropertyBags.GetPropertyBag(session, PropertyBagType.WorkItemPersistent, item, args)
						.ApplyChanges(this._propertyBagChangesSerialization.Deserialize(resumedTask.PersistentPropertyBag));
				}

				// The client's success flag becomes True or False. For example, a client result of
				// false makes the rule false with status Error.
				result = (resumedTask.ScriptExecuteResult) ? ExecutionResult.True : ExecutionResult.False;

				if (configuration.Refresh)
				{
					args.WorkflowTrace.Write("Refreshing document [{0}] {1} after script execution", item.ID, item.Name);
					item.Refresh();
				}
			}

			return result;
		}
	}
