namespace Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces
{
    /// <summary>A document of an IHE transaction: its entry UUID and the streamed file that holds its content.</summary>
    public interface IIHEDocument
    {
        string Id { get; }

        string StreamedFileId { get; }
    }
}
