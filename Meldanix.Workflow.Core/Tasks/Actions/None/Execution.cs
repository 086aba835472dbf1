/*
 * Handles the action type used when no action has been chosen: after the standard argument checks
 * it always throws a TaskTypeConfigurationException with a localized message, so a task of this
 * type never completes.
 */
using Meldanix.Unity;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.None;

using static Meldanix.Localization.Strings;

namespace Meldanix.Workflow.Core.Tasks.Actions.None;

internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
{
    #region ExecutionBase

    public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.DoNotVerify(queue); // OK if null
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        // Null arguments are rejected before this point, so a caller passing one sees the argument
        // error instead of this configuration error.
        throw new TaskTypeConfigurationException(GetString("STR_RC_NO_ACTION_TYPE_SPECIFIED"));
    }
    #endregion ExecutionBase
}
