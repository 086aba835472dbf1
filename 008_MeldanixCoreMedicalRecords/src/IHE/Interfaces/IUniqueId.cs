namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// Marks an object that has a unique ID.
    /// </summary>
    public interface IUniqueId
    {
        string UniqueId { get; }
    }
}
