namespace Meldanix.Common.Core.MedicalRecords.ROI.Interfaces
{
    public interface IROIPacket
    {
    }
}
