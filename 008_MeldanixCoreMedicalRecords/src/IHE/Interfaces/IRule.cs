namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    public interface IRule
    {
    }
}
