using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Interface of scan steps, all steps must have this property.
    /// </summary>
    public interface IProcessStep
    {
        /// <summary>
        /// Specifies the scan step's status category.
        /// </summary>
        BatchStatusCategory StatusCategory { get;}

        /// <summary>
        /// Specifies the scan step's batch status.
        /// </summary>
        BatchStatus BatchStatus { get;}

        /// <summary>
        /// Executes engine preprocessing.
        /// </summary>
        /// <param name="session">Acting session.</param>
        /// <param name="batch">Batch being processed.</param>
        /// <returns>True if the document state was changed during preprocessing, otherwise false.</returns>
        bool ExecutePreProcessing(Session session, BatchScan batch);

        /// <summary>
        /// Executes the process routine specific to the scan step.
        /// </summary>
        /// <param name="session">Acting session.</param>
        /// <param name="batch">Batch being processed.</param>
        void Process(Session session, BatchScan batch);

        /// <summary>
        /// Executes engine post processing.
        /// Post processing contains any host-specific active processing that
        /// is not performed in the DispatchBatchProcess stored proc, namely
        /// executing a scan profile in Perceptive.
        /// </summary>
        /// <param name="session">Acting session.</param>
        /// <param name="batch">Batch being processed.</param>
        /// <returns>True will trigger transition on the batch.  This is similiar to CheckForStepAdvancement it's sole
        /// purpose is to return true when the batch was modified so Transition can be called.</returns>
        bool ExecutePostProcessing(Session session, BatchScan batch);

        /// <summary>
        /// It is necessary for us to determine the state of the batch here, as opposed to referencing
        /// the batch directly, because this method may get all of the information it needs from a call
        /// to batch.Close() within the message broker.
        /// </summary>
        /// <param name="session">Acting session.</param>
        /// <param name="batch">Batch being processed.</param>
        /// <param name="result">The boolean result of executing the batch steps.</param>
        void EvaluateResults(Session session, BatchScan batch, bool result);

        /// <summary>
        /// Completed steps may need to be forced to transition.
        /// </summary>
        void ForceTransitionAndReset();
    }
}
