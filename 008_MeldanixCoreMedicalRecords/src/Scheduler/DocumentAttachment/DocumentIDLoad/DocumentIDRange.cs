namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad
{
    /// <summary>
    /// Mutable holder for a span of document numbers.
    /// </summary>
    internal sealed class DocumentIDRange : IDocumentIDRange
    {
        public DocumentIDRange(long minID, long maxID)
        {
            MinID = minID;
            MaxID = maxID;
        }

        public long MaxID { get; set; }
        
        public long MinID { get; set; }
    }
}
