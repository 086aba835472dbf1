using System;

namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// A document entry's repository metadata is missing, ambiguous or does not match the document;
    /// the transaction ends with RepositoryMetadataError.
    /// </summary>
    [Serializable]
    public class RepositoryMetadataException : RepositoryException
    {
        public RepositoryMetadataException(string message)
            : base(message, IHEStatusType.RepositoryMetadataError)
        {
        }
    }
}
