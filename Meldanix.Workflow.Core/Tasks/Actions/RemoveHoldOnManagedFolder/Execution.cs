/*
 * Removes the hold from the managed folder that holds a document. Execute gets the document for
 * the work item and acquires the permanent hold server license. It then finds the document's
 * managed folder and removes the hold only when the folder has exactly one. Every other case
 * writes a detail trace and leaves the status at Failure. The returned result is always None.
 */
namespace Meldanix.Workflow.Core.Tasks.Actions.RemoveHoldOnManagedFolder;

using System;
using System.Linq;

using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.RemoveHoldOnManagedFolder;
using Meldanix.Workflow.WorkItemQuery.Results;


internal class Execution :
    ExecutionBase<TaskConfiguration, IWorkItem>
{
    #region Constructors

    public Execution(ITaskExecutionUtils taskExecutionUtils)
    {
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

        _taskExecutionUtils = taskExecutionUtils;
    }

    #endregion

    #region Public Methods

    public override ExecutionResult Execute(
        ISession session,
        IWorkItem item,
        IQueue queue,
        TaskConfiguration config,
        ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.DoNotVerify(queue);
        Guard.VerifyArgumentNotNull(config, nameof(config));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        // Converts the work item to a document so that its ID can be used to find the folder.
        var document = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

        var result = ExecutionResult.None;
        // Failure is the default. Only the single-hold branch changes it to Success, so a missing
        // folder, zero holds or several holds all end as Failure.
        args.LastExecutionStatus = LastExecutionStatus.Failure;

        // permanent hold license
        var licenseManager = Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName);
        // The license is acquired before the folder lookup. The cast means the session must be the
        // concrete Meldanix.Core.Session, or an InvalidCastException is thrown.
        licenseManager.AcquireServerLicense((Meldanix.Core.Session)session, ServerProductCode.PermanentHold);

        // A null folder means the document is in no managed folder.
        var folder = _taskExecutionUtils.GetManagedFolderOfDocument(session, document.ID);
        if (folder is null)
        {
            args.WorkflowTrace.Write(
                WorkflowTraceLevel.Detail,
                string.Format("Document # {0} does not belong to any managed folder", document.ID)
                );
        }
        else
        {
            var holds = folder.GetHolds();
            // A count of 0 and a count above 1 are both only traced. Removal goes ahead only when
            // the count is exactly 1.
            if (holds.Count < 1)
            {
                args.WorkflowTrace.Write(
                    WorkflowTraceLevel.Detail,
                    string.Format("There are no holds to be removed on Folder # {0}", folder.ID)
                    );
            }
            else if (holds.Count > 1)
            {
                args.WorkflowTrace.Write(
                    WorkflowTraceLevel.Detail,
                    string.Format("There are more than one hold on Folder # {0}. Holds cannot be removed by Workflow Action.", folder.ID)
                    );
            }
            else
            {
                // Both privilege overrides apply only inside this using block, so the checks are
                // bypassed just for the RemoveHold call and come back when the block ends.
                using (session.Security.OverrideClientPrivilegeChecks(
                    ClientPrivilege.RemoveHoldToFolder))
                using (session.Security.OverrideClientPrivilegeChecks(
                    ClientPrivilege.RemoveHoldFromFolder))
                {
                    // Removes the only hold, using its hold reason ID and the user ID recorded on
                    // it.
                    folder.RemoveHold(holds[0].HoldReason.ID, holds[0].UserID);
                }

                args.LastExecutionStatus = LastExecutionStatus.Success;
                // Clears the cached keywords-read-only info for the work item once the hold has
                // been removed.
                args.ClearWorkItemIsKeywordsReadOnlyCachedInfo();
            }
        }

        return result;
    }

    #endregion

    #region Private Properties

    /// <summary>
    /// Supplies the work item conversion and the managed folder lookup.
    /// </summary>
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    #endregion
}
