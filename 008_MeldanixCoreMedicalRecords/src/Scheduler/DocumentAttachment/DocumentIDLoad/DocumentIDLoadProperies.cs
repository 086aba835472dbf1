using Meldanix.Common;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad
{
    /// <summary>
    /// Two flags that pick how document numbers are loaded.
    /// </summary>
    internal sealed class DocumentIDLoadProperies : IDocumentIDLoadProperties
    {
        public bool LoadIDsUsingDocumentType { get; set; }

        public bool LoadIDsForOrphanedDocuments { get; set; }
    }
}
