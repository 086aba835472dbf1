using System;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Unity;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Core.Tasks.Rules.RunScript;

/// <summary>
/// Represents the task execution class for the Run Script task.
/// </summary>
/// <remarks>
/// Although this rule states it can evaluate any type of work item, it will report an error if it is a batch
/// </remarks>
internal class Execution : ExecutionBase<Workflow.Tasks.Rules.RunScript.TaskConfiguration, IWorkItem>
{
    #region Private Fields

    /// <summary>
    /// Loads the work item as a document, which rejects batches.
    /// </summary>
    private readonly ITaskExecutionUtils _taskExecutionUtils;
    /// <summary>
    /// Turns the session bag changes returned by the client back into changes that are applied on
    /// resume.
    /// </summary>
    private readonly IPropertyBagChangesSerialization _propertyBagChangesSerialization;
    /// <summary>
    /// Turns the session bag into the string form sent to the client with the suspended task.
    /// </summary>
    private readonly IXmlPropertyBagTransform _xmlPropertyBagTransform;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Execution"/> class.
    /// </summary>
    /// <param name="taskExecutionUtils">The <see cref="ITaskExecutionUtils"/> to use for the task execution.</param>
    /// <param name="propertyBagChangesSerialization">The <see cref="IPropertyBagChangesSerialization"/> to use for
    /// serializing/deserializing property bag changes.</param>
    /// <param name="xmlPropertyBagTransform">The <see cref="IXmlPropertyBagTransform"/> implementation to use for
    /// transforming property bags into their XML representation, and transforming XML property bag representations
    /// back into property bags.</param>

    public Execution(ITaskExecutionUtils taskExecutionUtils,
        IPropertyBagChangesSerialization propertyBagChangesSerialization,
        IXmlPropertyBagTransform xmlPropertyBagTransform)
    {
        Guard.VerifyArgumentNotNull(xmlPropertyBagTransform, nameof(xmlPropertyBagTransform));
        Guard.VerifyArgumentNotNull(propertyBagChangesSerialization, nameof(propertyBagChangesSerialization));
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

        _taskExecutionUtils = taskExecutionUtils;
        _propertyBagChangesSerialization = propertyBagChangesSerialization;
        _xmlPropertyBagTransform = xmlPropertyBagTransform;
    }

    #endregion

    #region Base Class Overrides

    /// <summary>
    /// Executes the task, starting with the configuration data and work item, document, etc.
    /// </summary>
    /// <param name="session">Current session</param>
    /// <param name="item">Current work item</param>
    /// <param name="queue">Current queue</param>
    /// <param name="configuration">Task configuration</param>
    /// <param name="args">Task execution arguments</param>
    /// <returns>Result of the task execution</returns>
    public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue,
        Workflow.Tasks.Rules.RunScript.TaskConfiguration configuration,
        ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.DoNotVerify(queue);
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        // This will throw an exception if this is not a document (this rule does not support batches)
        _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

        // A ScriptID of zero means no script was chosen, which is a configuration error rather
        // than a runtime failure.
        var scriptId = configuration.ScriptID;
        if (scriptId == 0)
        {
            throw new TaskTypeConfigurationException("VB Script ID property was not configured for action");
        }

        // Default to break
        var returnValue = ExecutionResult.False;

        // Load script
        var script = Meldanix.Core.VBScript.FromID(session.DataSourceName, scriptId);
        // A missing script does not throw. The rule logs a trace line and returns BreakAll.
        if (script == null)
        {
            args.WorkflowTrace.Write($"Rule {args.TaskID} '{args.TaskName}' : Failed to execute script (ID {scriptId}), VB script does not exist");
            returnValue = ExecutionResult.BreakAll;
        }
        else
        {
            args.WorkflowTrace.Write(string.Format("Rule {0} '{1}': Executing VB Script {2} '{3}' with {4} on {5}",
                args.TaskID, 1, args.TaskName, script.ID, script.Name, item.IdentificationStringLong));

            // A suspended task is only created when the client is VB6Client and the script is not
            // marked to run in core. In every other case the method throws below.
            var shouldSuspend = false;

            // For desktop client, result-only VBScript is calculated in the client so emulate a suspended task
            if (args.ClientPlatform == ClientPlatforms.VB6Client &&
                script.ExecuteInCore == false)
            {
                shouldSuspend = true;
            }

            // Only when DMCoreX is supported should we create/return an execution result with the suspended task
            if (shouldSuspend)
            {
                // The client needs the script ID, the number of batch items remaining and a
                // serialized copy of the session bag. With these it can run the script against the
                // same session values and send back any changes.
                var task = new ExecuteVBScriptSuspendedTask(item)
                {
                    VBScriptID = script.ID,
                    BatchDocumentsRemaining = args.BatchItemsRemaining,
                    // Set the session property bag
                    SessionPropertyBag = args.SessionPropertyBag.Transform<string>(_xmlPropertyBagTransform)
                };

                returnValue = new ExecutionResult(task);
            }
            else
            {
                // Scripts that would run on the server, and clients other than VB6Client, always
                // end in this exception.
                throw new NotSupportedException("DMCoreX is not supported.");
            }
        }

        return returnValue;
    }

    /// <summary>
    /// Resumes the execution of a task that was suspended
    /// </summary>
    /// <param name="session">Current session</param>
    /// <param name="item">Current work item</param>
    /// <param name="queue">Current queue</param>
    /// <param name="configuration">Task configuration</param>
    /// <param name="args">Task execution arguments</param>
    /// <param name="resumedTaskIn">Resumed suspended task</param>
    /// <returns>Result of the task execution</returns>
    public override ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue,
        Workflow.Tasks.Rules.RunScript.TaskConfiguration configuration, ITaskExecutionArgs args,
        ISuspendedTask resumedTaskIn)
    {
        Guard.VerifyArgumentNotNull(resumedTaskIn, nameof(resumedTaskIn));
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.DoNotVerify(queue);
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        // Extract the operate on item from the suspended task
        var task = (ExecuteVBScriptSuspendedTask)resumedTaskIn;

        // This will throw an exception if this is not a document (this rule does not support batches)
        var doc = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

        // An empty or whitespace string means the client returned no session changes, so the live
        // bag is left untouched.
        if (!string.IsNullOrWhiteSpace(task.SessionPropertyBag))
        {
            // Changes are merged into the live session bag before the result is worked out. Tasks
            // that follow therefore see values set by the script.
            args.SessionPropertyBag.ApplyChanges(_propertyBagChangesSerialization.Deserialize(task.SessionPropertyBag));
        }

        // This runs on every resume, whatever the script returned, because the script may have
        // changed the document.
        UpdateAutoNameAndRefreshDocument(session, (IWorkItem)doc);

        // Process result from Script
        ExecutionResult result;
        // Break and any unrecognised result both map to BreakAll. Only True and False let the
        // workflow continue normally.
        switch (task.Result)
        {
            case SuspendedTaskResult.True:
                result = ExecutionResult.True;
                break;
            case SuspendedTaskResult.False:
                result = ExecutionResult.False;
                break;
            case SuspendedTaskResult.Break:
                result = ExecutionResult.BreakAll;
                break;
            default:
                result = ExecutionResult.BreakAll;
                break;
        }

        return result;
    }

    /// <summary>
    /// Refreshes the specified document's name and properties in the database.
    /// </summary>
    /// <param name="session">The session that will be used to
    /// update the document's name and properties.</param>
    /// <param name="item">The work item to refresh.</param>
    private void UpdateAutoNameAndRefreshDocument(ISession session, IWorkItem item)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));

        // The item is refreshed before its name is rebuilt, so the automatic name uses the latest
        // property values. It is then stored.
        item.Refresh();
        item.RefreshName();

        // Save everything back to the database
        Meldanix.Core.WorkflowServerUtils.StoreDocument(session, item);
    }

    #endregion
}
