namespace Meldanix.Common.Core.MedicalRecords.Physician
{
    public interface IPhysician
    {
    }
}
