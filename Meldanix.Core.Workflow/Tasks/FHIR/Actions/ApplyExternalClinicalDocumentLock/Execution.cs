/*
 * Workflow action that places an external clinical document lock on the document identified by the
 * work item. Execute marks the run as Error up front and resets it to None only when the lock
 * helper reports success. Either way it writes an information or error trace line. The returned
 * ExecutionResult is always None, so callers learn the outcome only from LastExecutionStatus and
 * the trace. The helper loads the document by the item's ID while document query security checks
 * are overridden, then attempts the lock after that scope has closed.
 */
using System;

using Meldanix;
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Core.Workflow.Tasks.FHIR.Actions.ApplyExternalClinicalDocumentLock
{
  using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.FHIR.Actions.ApplyExternalClinicalDocumentLock.Configuration;
  /// <summary>
  /// Methods used to implement the Apply External Clinical Document Lock semantic component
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

      // Error is the default so that any path that does not reach the success branch leaves the
      // run marked as failed.
      args.LastExecutionStatus = LastExecutionStatus.Error;

      // The work item's ID is used directly as the document ID.
      long documentID = itemIn.ID;

      if (this.lockExternalClinicalDocument(session, documentID))
      {
        args.WorkflowTrace.Write(WorkflowTraceLevel.Information, FormattableString.Invariant($"External Clinical Document Lock was successfully applied to Document: {documentID}."));
        args.LastExecutionStatus = LastExecutionStatus.None;
      }
      else
      {
        args.WorkflowTrace.Write(WorkflowTraceLevel.Error, FormattableString.Invariant($"External Clinical Document Lock could not be applied to Document:{documentID}."));
      }

      return ExecutionResult.None;
    }

    #region Internal Methods

    private bool lockExternalClinicalDocument(
      Session session,
      long documentID)
    {
      DocumentLockStatus lockStatus = null;
      Document doc;
      // The override lasts only for the load; the lock attempt below runs under normal security.
      using (session.Security.OverrideDocumentQuerySecurityChecks())
      {
        doc = Document.FromID(session, documentID);
      }
      // Only the success flag is passed back; the lock status returned through the out parameter
      // is not used.
      return doc.TryLockDocLock(DocLockLockTypes.ExternalClinicalDocument, out lockStatus);
    }
    #endregion
  }
}
