using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;

namespace Meldanix.Common.Core.MedicalRecords.IHE.Model
{
    /// <summary>A document of an IHE transaction: its entry UUID and the streamed file that holds its content.</summary>
    public class IHEDocumentModel : IIHEDocument
    {
        public IHEDocumentModel(string streamedFileId, string id)
        {
            StreamedFileId = streamedFileId;
            Id = id;
        }

        public string Id { get; private set; }

        public string StreamedFileId { get; private set; }
    }
}
