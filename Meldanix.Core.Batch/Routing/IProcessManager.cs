using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Routes batches between scan steps by BatchStatus. GetScanStep without a status uses the
    /// batch's current status, while the overload lets the caller ask for the step of a different
    /// status. The two TryTransition methods report through their bool whether the batch actually
    /// moved, so callers should check the result rather than assume a transition happened.
    /// ProcessBatch carries out status-driven actions for the batch.
    /// </summary>
    public interface IProcessManager
    {
        /// <summary>
        /// Performs any routing action based on batch status condition.
        /// </summary>
        /// <param name="session">Acting <see cref="Session"/>.</param>
        /// <param name="batch">Batch being processed.</param>
        void ProcessBatch(Session session, IBatch batch);

        /// <summary>
        /// Transitions a batch to the next step, based on the transition rule matching criteria.
        /// </summary>
        /// <param name="session">Acting <see cref="Session"/>.</param>
        /// <param name="batch"><see cref="BatchScan"/> being processed.</param>
        /// <returns><c>true</c> if transition occured.</returns>
        bool TryTransitionBatchToNext(Session session, IBatch batch);

        /// <summary>
        /// Transitions a batch to the next BatchStatus provided.
        /// </summary>
        /// <param name="session">Acting <see cref="Session"/>.</param>
        /// <param name="batch"><see cref="BatchScan"/> being processed.</param>
        /// <param name="status">Status to transition the batch to.</param>
        /// <returns></returns>
        bool TryTransitionBatchToStatus(Session session, IBatch batch, BatchStatus status);

        /// <summary>
        /// Gets the current step based on the Batch's current status.
        /// </summary>
        /// <param name="session">Acting <see cref="Session"/>.</param>
        /// <param name="batch"><see cref="BatchScan"/> being processed.</param>
        /// <returns>Scan step associated with status.</returns>
        IProcessStep GetScanStep(
            Session session,
            IBatch batch);

        /// <summary>
        /// Gets the batch's step, given a status to override with.
        /// This method is here because of legacy code handling, which may wish to override and/or show
        /// a different step than the current context of the batch.
        /// </summary>
        /// <param name="session">Acting <see cref="Session"/>.</param>
        /// <param name="batch"><see cref="BatchScan"/> being processed.</param>
        /// <param name="status">Status of the step to get.</param>
        /// <returns></returns>
        IProcessStep GetScanStep(
            Session session,
            IBatch batch,
            BatchStatus status);
    }
}
