namespace Meldanix.Common.Core.MedicalRecords.IHE.Interfaces
{
    public interface ISymbolicIdRecord
    {
    }
}
