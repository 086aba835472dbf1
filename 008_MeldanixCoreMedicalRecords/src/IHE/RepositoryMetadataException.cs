namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Thrown when an IHE document entry's repository metadata is missing, ambiguous or invalid.
    /// </summary>
    public class RepositoryMetadataException : MedicalRecordsException
    {
        /// <summary>
        /// Constructs a new instance of <see cref="RepositoryMetadataException"/> with a message.
        /// </summary>
        public RepositoryMetadataException(string message) : base(message) { }
    }
}
