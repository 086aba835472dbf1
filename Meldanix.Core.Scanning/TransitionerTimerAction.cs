/*
 * Timer action that moves the document sets sitting at one status step to a target step taken from
 * the action's settings. The constructor requires the step and scan queue and gives the base a
 * routing locking utility. ShouldExecute only checks Active. Execute loads the sets for the step
 * and resolves the target, then moves each set it can lock through DocumentRouter. It unlocks in a
 * finally block and counts completed moves in ProcessedItems.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Logging;

namespace Meldanix.Core.Scanning
{
  public class TransitionerTimerAction : TimerActionBase
  {
    #region Private Fields
    private BatchDocumentStep _step;
    private ScanQueue _scanQueue;
    #endregion
    
    public TransitionerTimerAction(Session session, ITimerAction action, BatchDocumentStep step, ScanQueue scanQueue, TimerActionSettings actionSettings)
      :base(session, action, actionSettings, new RoutingTimerActionLockingUtility(session))
    {
      Guard.VerifyArgumentNotNull(step, "step");
      Guard.VerifyArgumentNotNull(scanQueue, "scanQueue");
      _step = step;
      _scanQueue = scanQueue;
    }

    public long TargetStepID
    {
      // Falls back to 0 when the setting is absent; Execute ends the run if that ID loads no step.
      get { return ActionSettings.GetSetting("TargetStepID", 0L); }
    }

    public override bool ShouldExecute()
    {
      if (Active == false)
      {
        TraceLogWriter.WriteAlways($"Timer Action {ActionID} '{ActionName}' is inactive and will not be executed.");
      }
      return Active;
    }

    public override void Execute()
    {
      // Moves happen only under a lock, so without a locking utility the run logs and stops.
      if (LockingUtility == null)
      {
        TraceLogWriter.WriteAlways($"Timer Action {ActionID} '{ActionName}' - LockingUtility cannot be null for {GetType().Name} types.");
        return;
      }
      BatchDocumentSetList docSets = BatchDocumentSet.GetDocSetsAndBatchesByStatusStepID(this.Session, _step.ID);
      if (docSets == null || docSets.Count == 0)
      {
        TraceLogWriter.WriteAlways($"Timer Action {ActionID} {ActionName} - there were no document sets to transition.");
        return;
      }
      bool preferSourceStepQueue = true;
      BatchDocumentStep targetStep = BatchDocumentStep.FromID(this.Session, TargetStepID, preferSourceStepQueue);

      if (targetStep == null)
      {
        TraceLogWriter.WriteAlways($"Timer Action {ActionID} {ActionName} - target step {TargetStepID} could not be loaded.");
        return;
      }
      foreach (BatchDocumentSet docSet in docSets)
      {
        // A set that cannot be locked is skipped without logging.
        if (LockingUtility.TryLock(docSet))
        {
          try
          {
            DocumentRouter.MoveDocumentSetToTarget(this.Session, docSet, targetStep, 0);
          }
          finally
          {
            // Runs even when the move throws, so the lock is released. The exception then skips
            // the ProcessedItems increment.
            LockingUtility.TryUnlock(docSet);
          }
          ProcessedItems++;
        }
      }
    }
  }
}
