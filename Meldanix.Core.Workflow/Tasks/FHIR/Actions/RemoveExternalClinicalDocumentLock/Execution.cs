/*
 * Workflow action that removes the external clinical document lock from the document identified by
 * the work item. It mirrors the apply-lock action. The run is marked Error first and set back to
 * None only when unlocking succeeds, with a trace line written in both cases. ExecutionResult is
 * always None, so the outcome is visible only through LastExecutionStatus and the trace. The
 * document is loaded with query security checks overridden, and the unlock call happens after that
 * override is disposed.
 */
using System;

using Meldanix;
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Core.Workflow.Tasks.FHIR.Actions.RemoveExternalClinicalDocumentLock
{
  using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.FHIR.Actions.RemoveExternalClinicalDocumentLock.Configuration;
  /// <summary>
  /// Methods used to implement the Remove External Clinical Document Lock semantic component
  /// </summary>
  internal class Execution
    : ExecutionBase<Configuration, IWorkItem>
  {
    public Execution()
      : base()
    {
    }

    public override ExecutionResult Execute(
      ISession sessionIn,
      IWorkItem itemIn,
      IQueue queue,
      Configuration configuration,
      ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
      Guard.VerifyArgumentNotNull(itemIn, nameof(itemIn));
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      Session session = (Session)sessionIn;

      // Defaulting to Error means a false return from the unlock helper needs no extra status
      // handling.
      args.LastExecutionStatus = LastExecutionStatus.Error;

      long documentID = itemIn.ID;

      if (this.unLockExternalClinicalDocument(session, documentID))
      {
        args.WorkflowTrace.Write(WorkflowTraceLevel.Information, FormattableString.Invariant($"External Clinical Document Lock was successfully removed for Document: {documentID}."));
        args.LastExecutionStatus = LastExecutionStatus.None;
      }
      else
      {
        args.WorkflowTrace.Write(WorkflowTraceLevel.Error, FormattableString.Invariant($"External Clinical Document Lock could not be removed for Document:{documentID}."));
      }

      return ExecutionResult.None;
    }

    #region Internal Methods

    private bool unLockExternalClinicalDocument(
      Session session,
      long documentID)
    {
      Document doc;
      using (session.Security.OverrideDocumentQuerySecurityChecks())
      {
        doc = Document.FromID(session, documentID);
      }
      // Releases the same lock type that the apply action sets, so the two actions operate on one
      // shared lock.
      return doc.UnlockDocLock(DocLockLockTypes.ExternalClinicalDocument);
    }
    #endregion
  }
}
