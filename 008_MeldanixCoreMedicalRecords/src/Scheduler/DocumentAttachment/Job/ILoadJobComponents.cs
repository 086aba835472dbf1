namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    #region Using Directives

    using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad;

    #endregion

    /// <summary>
    /// Pairs the job container with the document ID loader that feeds it ranges.
    /// </summary>
    internal interface ILoadJobComponents
    {
        IJobContainer JobContainer { get; }
        IDocumentIDLoader DocumentIDLoader { get; }
    }
}
