/*
 * Removes the work item from workflow through the workflow service, either the item itself or each
 * item that the configured related-item query returns. Execute reads the break setting and the two
 * removal flags from configuration, then calls InternalExecute once for the single item or once
 * per related item. InternalExecute writes the status onto args and maps the break setting to a
 * result. The status on args is shared state: each removal overwrites it, and the related branch
 * writes a final value after its loop.
 */
namespace Meldanix.Workflow.Core.Tasks.Actions.RemoveItemFromAllLifeCycles;


using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.RemoveItemFromAllLifeCycles;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Unity.Extensions;


/// <summary>
/// Removes the work item, or each related item, from every lifecycle through the workflow service.
/// </summary>
internal class Execution :
    ExecutionBase<TaskConfiguration, IWorkItem>
{
    #region Constructors

    /// <summary>
    /// All three dependencies must be non-null and are kept for the life of the instance.
    /// </summary>
    public Execution(
        ITaskExecutionUtils taskExecutionUtils,
        ILegacyWorkflow legacyWorkflow,
        IWorkflowService workflowService)
    {
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
        Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));
        Guard.VerifyArgumentNotNull(workflowService, nameof(workflowService));

        _taskExecutionUtils = taskExecutionUtils;
        _legacyWorkflow = legacyWorkflow;
        _workflowService = workflowService;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Example: with no related configuration and BreakType BreakProcessing, a successful removal
    /// sets Success and returns BreakAll; with a related configuration matching three items, all
    /// three are removed and the method returns None with Success.
    /// </summary>
    public override ExecutionResult Execute(
        ISession session,
        IWorkItem item,
        IQueue queue,
        TaskConfiguration configuration,
        ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.DoNotVerify(queue);
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        // Break settings apply only to a single item; the related branch always returns None.
        var breakType = BreakProcessingType.None;
        if (configuration.RelatedConfiguration is null)
        {
            breakType = configuration.BreakType;
        }
        // Both flags are read once and passed unchanged to every removal, so all related items are
        // removed with the same options.
        var removeUserAssignments = configuration.RemoveUserAssignments;
        var removePersistProps = configuration.RemovePersistProps;

        var result = ExecutionResult.None;

        if (configuration.RelatedConfiguration is null)
        {
            result = InternalExecute(
                session,
                item,
                breakType,
                removeUserAssignments,
                removePersistProps,
                args);
        }
        else
        {
            // Set only in the related branch; with a single item the status comes from
            // InternalExecute alone.
            args.LastExecutionStatus = LastExecutionStatus.Failure;
            // The using declaration disposes the related results when the else block ends, after
            // HasWorkItems has been read.
            using var relatedItemResults = _taskExecutionUtils.WorkItems.GetRelatedItems(
                session,
                item,
                includeItemsWithReadOnlyKeywords: true,
                args,
                configuration.RelatedConfiguration);
            foreach (var relatedItem in relatedItemResults)
            {
                // The returned result is discarded, and a failed removal does not stop the loop,
                // so later related items are still processed.
                InternalExecute(
                    session,
                    relatedItem,
                    breakType,
                    removeUserAssignments,
                    removePersistProps,
                    args);
            }
            // Success whenever any related item was found, overriding a Failure left by the last
            // removal; with none found it stays Failure.
            if (relatedItemResults.HasWorkItems)
            {
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
        }

        return result;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Performs one removal and records its outcome on args; the caller decides whether the
    /// returned result is used.
    /// </summary>
    private ExecutionResult InternalExecute(
        ISession session,
        IWorkItem item,
        BreakProcessingType breakProcessing,
        bool removeUserAssignments,
        bool removePersistProps,
        ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        var result = ExecutionResult.None;

        // The final argument is always passed as false here.
        var success = _workflowService.RemoveFromWorkflow(session, item, removeUserAssignments, removePersistProps, false);

        // Each call overwrites the status, so during the related loop it holds only the latest
        // item's outcome.
        args.LastExecutionStatus = success ? LastExecutionStatus.Success : LastExecutionStatus.Failure;

        // BreakProcessing stops all further processing; SkipSubsequentTasks stops only the
        // remaining tasks for this document.
        if (breakProcessing == BreakProcessingType.BreakProcessing)
        {
            result = ExecutionResult.BreakAll;
        }
        else if (breakProcessing == BreakProcessingType.SkipSubsequentTasks)
        {
            result = ExecutionResult.BreakCurrentDocument;
        }

        // The break result is chosen independently of success, so a failed removal still breaks
        // when configured to; any other break type returns None.
        return result;
    }
    #endregion

    #region Private Properties

    private readonly ILegacyWorkflow _legacyWorkflow;
    private readonly ITaskExecutionUtils _taskExecutionUtils;
    private readonly IWorkflowService _workflowService;

    #endregion
}
