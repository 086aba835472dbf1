namespace Meldanix.Common.Core.MedicalRecords.Physician
{
    /// <summary>A physician that a physician search provider can search.</summary>
    public interface IPhysician
    {
    }
}
