namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad
{
    /// <summary>
    /// A id range object that handles the min and max document IDs.
    /// This is the data used to drive the document attachment operations.
    /// </summary>
    internal interface IDocumentIDRange
    {
        /// <summary>
        /// Inclusive bounds of document IDs; for example, MinID 100 and MaxID 250 cover 151
        /// documents.
        /// </summary>
        long MaxID { get; }
        long MinID { get; }
    }
}
