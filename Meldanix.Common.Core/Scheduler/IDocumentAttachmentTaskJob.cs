using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;

namespace Meldanix.Common.Core.Scheduler
{
    /// <summary>
    /// A bulk document attachment job as the task's configuration and report show it: the job
    /// with the name it is listed under (its document type's name, or its batch for a DIP job).
    /// </summary>
    public interface IDocumentAttachmentTaskJob : IDocumentAttachmentJob
    {
        string Name { get; }
    }
}
