namespace Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces
{
    public interface IEndpointByID
    {
    }
}
