/*
 * Places a configured hold on the managed folder that contains a document. Execute treats the work
 * item as a document, validates the hold reason number, acquires a records-management server
 * license and then looks up the document's managed folder. The hold is placed only when the folder
 * exists, is not in a final disposition status, supports the hold reason and does not already
 * carry it. Each other case writes a warning trace and returns with the status left at
 * ExecutionFailed.
 */
using Meldanix.ChangeControl;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.Foldering;
using Meldanix.Unity;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PlaceHoldOnManagedFolder;

namespace Meldanix.Workflow.Core.Tasks.Actions.PlaceHoldOnManagedFolder;

internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
{
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    public Execution(ITaskExecutionUtils taskExecutionUtils)
    {
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
        _taskExecutionUtils = taskExecutionUtils;
    }

    #region ExecutionBase

    public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.DoNotVerify(queue); // OK if null
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        // This task is only valid when the work item is a document
        var document = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
        var retVal = ExecutionResult.None;
        // Failed is the default; only a completed PlaceHold call sets the status to completed.
        args.LastExecutionStatus = LastExecutionStatus.ExecutionFailed;

        // A hold reason number of zero or below counts as unset and throws before any license is
        // acquired.
        if (configuration.HoldReasonNumber <= 0)
        {
            throw new TaskTypeConfigurationException("Required property 'HoldReasonNum' not set");
        }

        // The license is taken before the folder lookup, so it is acquired even when the document
        // turns out not to be in a managed folder.
        LicenseManager.GetLicenseManager(session.DataSourceName).AcquireServerLicense((Session)session, ServerProductCode.RecordsManagement);

        // get the managed folder
        var managedFolder = _taskExecutionUtils.GetManagedFolderOfDocument(session, document.ID);
        // Check folder status
        var managedStatus = FolderManagedStatus.Open;
        // managedStatus defaults to Open and is read only when a folder was found.
        if (managedFolder != null)
        {
            managedStatus = managedFolder.FolderManagedStatus;
        }

        // if it is null then it is not a managed document.
        if (managedFolder == null)
        {
            args.WorkflowTrace.Write(WorkflowTraceLevel.Warn,
                     $"Document # {document.ID} does not belong to any managed folder");
        }
        // If folder status is complete, ExternalTransfer or cutoff
        else if (managedStatus == FolderManagedStatus.Complete ||
            managedStatus == FolderManagedStatus.Cutoff ||
            managedStatus == FolderManagedStatus.ExternalTransfer)
        {
            // warn and exit
            args.WorkflowTrace.Write(WorkflowTraceLevel.Warn,
                                     $"Unable to place hold on folder # {managedFolder.ID} because it is in its final disposition status");
        }
        else
        {
            // Check that the hold reason is allowed in the folder
            // Lookup the folder type based on keywords and the hold reason config.HoldReasonNumber
            var holdReason = managedFolder.FolderType.GetHoldReasonWhileIgnoringInstitutions(session, configuration.HoldReasonNumber);
            // A null hold reason means the folder type does not offer this reason; institutions
            // are ignored in the lookup.
            if (holdReason != null)
            {
                // Check that the hold reason does not already exist on the folder
                if (managedFolder.GetHoldsCount(session.UserID, configuration.HoldReasonNumber) > 0)
                {
                    // A positive count for this reason and the session user means the hold already
                    // exists, so no second hold is placed.
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Warn,
                                           $"Hold # {configuration.HoldReasonNumber} already placed on folder  # {managedFolder.ID}");
                }
                else
                {
                    // Use folder class to place hold
                    var notes = holdReason.Description;
                    // The notes default to the hold reason's description; UseAnotherReasonText
                    // replaces them with the configured text, even when that text is empty.
                    if (configuration.UseAnotherReasonText)
                    {
                        notes = configuration.HoldReasonText;
                    }

                    // The privilege override is scoped by the using block, so it ends once
                    // PlaceHold returns or throws.
                    using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.XpAddFolderHold))
                    {
                        managedFolder.PlaceHold(configuration.HoldReasonNumber, notes, false);
                    }

                    args.LastExecutionStatus = LastExecutionStatus.ExecutionCompleted;
                    // The cached keyword read-only information for the work item is cleared after
                    // the hold, so later tasks do not reuse a value computed before it.
                    args.ClearWorkItemIsKeywordsReadOnlyCachedInfo();
                }
            }
            else
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Warn,
                                       $"Hold # {configuration.HoldReasonNumber} is not supported for folder type # {managedFolder.ID}");
            }
        }
        return retVal;
    }
    #endregion ExecutionBase

}
