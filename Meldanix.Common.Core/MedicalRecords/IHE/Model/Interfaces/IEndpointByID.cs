namespace Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces
{
    /// <summary>An IHE endpoint known by its ID.</summary>
    public interface IEndpointByID
    {
        long ID { get; }
    }
}
