using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// Marks an object that carries a settable availability status.
    /// </summary>
    public interface IAvailabilityStatus
    {
        AvailabilityStatusType AvailabilityStatus { get; set; }
    }
}
