namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    ///     Provides the mechanism to execute this batch attachment task.
    /// </summary>
    /// <remarks>
    ///     The batch job core differs from the normal job core by processing the Load and Process job
    ///     while taking advantage of the 'keepProcessing' criterion of the processing core.
    /// </remarks>
    internal interface IBatchJobCore
    {

        /// <summary>
        /// Loads the batch's items and then processes them, reporting progress through the given
        /// status container.
        /// </summary>
        void LoadAndProcessItems(IBatchLoadJobComponents components, IJobStatusContainer jobProcessingStatus);
    }

}
