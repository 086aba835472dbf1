namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    public interface IMasterPatientIndex
    {
    }
}
