using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// Marks an object that may be sent with limited metadata.
    /// </summary>
    public interface ILimitedMetadata
    {
        IHEMetadataType LimitedMetadataType { get; set; }
    }
}
