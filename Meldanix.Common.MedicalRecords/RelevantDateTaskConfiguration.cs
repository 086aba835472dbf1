namespace Meldanix.Common.MedicalRecords
{
    public class RelevantDateTaskConfiguration
    {
    }
}
