namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// A file extension; IsRepositoryDefault marks the one preferred by the repository.
    /// </summary>
    public interface IFileExtension
    {
        bool IsRepositoryDefault { get; }
        string Extension { get; }
    }
}
