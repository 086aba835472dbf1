using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Logging;
using System;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Represents the business logic a reevaluator timer action.
    /// </summary>
    public class ReevaluatorTimerAction : TimerActionBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ReevaluatorTimerAction"/> class.
        /// </summary>
        /// <param name="session">A <see cref="Session"/> instance for database connectivity.</param>
        /// <param name="action">The ITimerAction instance.</param>
        /// <param name="step">The step associated with the timer action.</param>
        /// <param name="scanQueue">The scan queue associated with the timer action.</param>
        /// <param name="actionSettings">The timer action settings configured for the timer action.</param>
        public ReevaluatorTimerAction(Session session, ITimerAction action, BatchDocumentStep step,
            ScanQueue scanQueue, TimerActionSettings actionSettings)
            : base(session, action, actionSettings, new RoutingTimerActionLockingUtility(session))
        {
            // The base constructor has already created the locking utility with the same session,
            // so session is validated there.
            Guard.VerifyArgumentNotNull(step, nameof(step));
            Guard.VerifyArgumentNotNull(scanQueue, nameof(scanQueue));

            Step = step;
            ScanQueue = scanQueue;
        }
        
        #endregion Constructors

        #region Public Methods and Properties

        /// <summary>
        /// Gets the status step associated with this timer action instance.
        /// </summary>
        /// <value>
        /// The batch/document step.
        /// </value>
        public BatchDocumentStep Step { get; }
        /// <summary>
        /// Gets the scan queue associated with this timer action instance.
        /// </summary>
        /// <value>
        /// The scan queue.
        /// </value>
        public ScanQueue ScanQueue { get; }

        /// <summary>
        /// Determines whether this instance should execute.
        /// </summary>
        /// <returns>
        /// Boolean stating whether or not this timer action should be executed.
        /// </returns>
        public override bool ShouldExecute()
        {
            if(!Active)
            {
                TraceLogWriter.WriteAlways($"Timer Action {ActionID} '{ActionName}' is inactive and will not be executed.");
            }

            return Active;
        }

        /// <summary>
        /// Executes this instance.  You should call ShouldExecute() first to determine if this instance should execute.
        /// </summary>
        public override void Execute()
        {
            // LockingUtility is a public field and can be replaced after construction, so it is
            // checked again before use.
            if(LockingUtility == null)
            {
                TraceLogWriter.WriteAlways($"Timer Action {ActionID} '{ActionName}' - LockingUtility cannot be null for {this.GetType().Name} types.");
                return;
            }

            BatchDocumentSetList documentSetList = BatchDocumentSet.GetDocSetsAndBatchesByStatusStepID(Session, Step.ID);
            if(documentSetList == null || documentSetList.Count == 0)
            {
                TraceLogWriter.WriteAlways($"Timer Action {ActionID} '{ActionName}' - there were no document sets to reevaluate.");
                return;
            }

            foreach(BatchDocumentSet documentSet in documentSetList)
            {
                // Sets whose set or batch cannot be locked are skipped without retry and are not
                // counted.
                if(LockingUtility.TryLock(documentSet))
                {
                    // Routing runs in reevaluate-only mode while both the set and its batch are
                    // held.
                    DocumentRouter.RouteDocumentSet(Session, documentSet, false, false);
                    LockingUtility.TryUnlock(documentSet);
                    ProcessedItems++;
                }
            }
        }
        #endregion Public Methods and Propertes
    }
}
