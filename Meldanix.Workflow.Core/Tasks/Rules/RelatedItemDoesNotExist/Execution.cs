using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.Tasks.Rules.RelatedItemDoesNotExist;

/// <summary>
/// Represents the task execution class for the Related Item Does Not Exist task.
/// </summary>
internal class Execution : ExecutionBase<Workflow.Tasks.Rules.RelatedItemDoesNotExist.TaskConfiguration, IWorkItem>
{
    #region Private Fields

    private readonly ITaskExecutionUtils _taskExecutionUtils;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Execution"/> class.
    /// </summary>
    /// <param name="taskExecutionUtils">The <see cref="ITaskExecutionUtils"/> to use for the task execution.</param>
    public Execution(ITaskExecutionUtils taskExecutionUtils)
    {
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

        _taskExecutionUtils = taskExecutionUtils;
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
        Workflow.Tasks.Rules.RelatedItemDoesNotExist.TaskConfiguration configuration,
        ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.DoNotVerify(queue);
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        // Default to break
        var returnValue = ExecutionResult.False;

        // Get related items
        using (var relatedItemsResults =
            _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration))
        {
            // Determine if the documents exist
            if (!relatedItemsResults.HasWorkItems)
            {
                // Only HasWorkItems is checked. The related items are never enumerated or counted.
                returnValue = ExecutionResult.True;
            }
        }

        return returnValue;
    }

    #endregion
}
