/*
 * Runs a configured VB script against a document. Execute loads the script by ID. When the client
 * is a thin client and the script is not marked to run in the core, it returns a suspended task
 * carrying the script ID, the remaining batch count and the serialized session property bag.
 * Resume later receives that suspended task: it applies the returned property bag changes,
 * optionally refreshes and stores the document, and reports success. Any other path through
 * Execute ends in NotSupportedException.
 */
using System;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.RunScript;
using TaskConfiguration = Meldanix.Workflow.Tasks.Actions.RunScript.TaskConfiguration;

namespace Meldanix.Workflow.Core.Tasks.Actions.RunScript
{
	internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly IPropertyBagChangesSerialization _propertyBagChangesSerialization;
		private readonly IXmlPropertyBagTransform _xmlPropertyBagTransform;

		#region Constructors
		public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagChangesSerialization propertyBagChangesSerialization, IXmlPropertyBagTransform xmlPropertyBagTransform)
		{
			Guard.VerifyArgumentNotNull(xmlPropertyBagTransform, "xmlPropertyBagTransform");
			Guard.VerifyArgumentNotNull(propertyBagChangesSerialization, "propertyBagChangesSerialization");
			Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");

			_taskExecutionUtils = taskExecutionUtils;
			_propertyBagChangesSerialization = propertyBagChangesSerialization;
			_xmlPropertyBagTransform = xmlPropertyBagTransform;
		}

		#endregion

		public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");

			// The item must be usable as an IDocument before the script is looked up.
			IDocument document = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
			long scriptId = configuration.ScriptID;

			// This shouldn't happen when the configuration utilities are implemented correctly.
			if (scriptId == 0)
			{
				// A script ID of zero means no script was configured and stops the task with a
				// configuration exception.
				throw new TaskTypeConfigurationException("VB Script was not configured");
			}
			else
			{
				ExecutionResult result = ExecutionResult.None;
				// Failure is set before the lookup, so a missing script returns BreakAll with a
				// Failure status.
				args.LastExecutionStatus = LastExecutionStatus.Failure;

				IVBScript script = Meldanix.Core.VBScript.FromID(session.DataSourceName, scriptId);
				if (script == null)
				{
					args.WorkflowTrace.Write(string.Format(
						"Action {0} '{1}' : Failed to execute script (ID {2}), VB script does not exist",
						args.TaskID, args.TaskName, scriptId));
					return ExecutionResult.BreakAll;
				}
				
				bool executeInThickClient = false;
				// Only thin clients with a script not marked ExecuteInCore get a suspended task;
				// every other combination reaches the NotSupportedException in InternalExecute.
				if (args.ClientPlatform == ClientPlatforms.ThinClient && script.ExecuteInCore == false)
				{
					executeInThickClient = true;
				}

				return InternalExecute(args, session, document, queue, script, executeInThickClient, configuration.Refresh);
			}
		}
		public override ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTaskIn)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");
			Guard.VerifyArgumentNotNull(resumedTaskIn, "resumedTaskIn");

			// The cast throws InvalidCastException if the resumed task is another kind of
			// suspended task.
			ExecuteVBScriptSuspendedTask resumedTask = (ExecuteVBScriptSuspendedTask)resumedTaskIn;
			// We're doing this to make sure that the item is still in fact a IDocument
			_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

			// An empty or whitespace bag string means there are no changes to apply.
			if (!string.IsNullOrWhiteSpace(resumedTask.SessionPropertyBag))
			{
				args.SessionPropertyBag.ApplyChanges(_propertyBagChangesSerialization.Deserialize(resumedTask.SessionPropertyBag));
			}

			// Refresh and store happen only when configured and the item's keywords are not
			// read-only.
			if (configuration.Refresh == true && _taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args) == false)
			{
				UpdateAutoNameAndRefreshDocument(session, item);
			}

			// Success is reported without condition once resume reaches this point.
			args.LastExecutionStatus = LastExecutionStatus.Success;
			return ExecutionResult.None;
		}

		private void UpdateAutoNameAndRefreshDocument(ISession session, IWorkItem item)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");

			// The item is refreshed before its name is, then stored as metadata with events,
			// review folder placement and name length checks.
			item.Refresh();
			item.RefreshName();

			Meldanix.Core.WorkflowServerUtils.StoreDocument(session, item, Meldanix.Core.StorageType.Metadata, Meldanix.Core.StorageOptions.AddToReviewFolder | Meldanix.Core.StorageOptions.TriggerEvents | Meldanix.Core.StorageOptions.CheckNameLengthLimits, false);
		}

		private ExecutionResult GenerateSuspendedTask(ITaskExecutionArgs args, ISession session, IDocument item, IVBScript vbscript)
		{
			Guard.VerifyArgumentNotNull(args, "args");
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.VerifyArgumentNotNull(vbscript, "vbscript");

			// The session bag is serialized to a string with the XML transform; Resume reads it
			// back through the changes serializer.
			ExecuteVBScriptSuspendedTask task = new ExecuteVBScriptSuspendedTask((IWorkItem)item)
			{
				VBScriptID = vbscript.ID,
				BatchDocumentsRemaining = args.BatchItemsRemaining,
				SessionPropertyBag = args.SessionPropertyBag.Transform<string>(_xmlPropertyBagTransform)
			};

			return new ExecutionResult(task);
		}

		private ExecutionResult InternalExecute(ITaskExecutionArgs args, ISession session, IDocument item, IQueue queue, IVBScript vbscript, bool executeInThickClient, bool refresh)
		{
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(args, "args");
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.VerifyArgumentNotNull(vbscript, "vbscript");

			args.WorkflowTrace.Write(string.Format("Action {0} '{1}': Executing VB Script {2} '{3}' on {4}", args.TaskID, args.TaskName, vbscript.ID, vbscript.Name, item.Name));

			// Execution here ends with the suspended task; the script's outcome is handled in
			// Resume.
			if (executeInThickClient)
			{
				return GenerateSuspendedTask(args, session, item, vbscript);
			}
			else
			{
				throw new NotSupportedException("DMCoreX is not supported.");
			}
		}
	}
}
