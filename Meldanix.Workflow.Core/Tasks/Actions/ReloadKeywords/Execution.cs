/*
 * Implements the reload keywords task action: once the arguments are checked, it calls
 * RefreshMetadata on the work item and returns ExecutionResult.None.
 */
namespace Meldanix.Workflow.Core.Tasks.Actions.ReloadKeywords;


using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ReloadKeywords;
using Meldanix.Workflow.WorkItemQuery.Results;

/// <summary>
/// Backing task execution for reload keywords task action.
/// </summary>
internal class Execution
    : ExecutionBase<TaskConfiguration, IWorkItem>
{
    #region Constructors

    public Execution()
    {
    }

    #endregion

    #region Public Methods

    public override ExecutionResult Execute(
        ISession session,
        IWorkItem item,
        IQueue queue,
        TaskConfiguration configuration,
        ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        // The queue goes to DoNotVerify instead of a null check, because this action never uses
        // it.
        Guard.DoNotVerify(queue);
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        // Unlike the reload item action, this calls RefreshMetadata and not Refresh on the work
        // item.
        item.RefreshMetadata();

        // Returns None rather than either break result used by other actions in this set.
        return ExecutionResult.None;
    }

    #endregion
}
