using System;

namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// The document a transaction asks for is not in the repository (no stored document for its
    /// unique ID, or the stored document is gone); the transaction ends with
    /// ErrorDocumentDoesNotExist.
    /// </summary>
    [Serializable]
    public class MissingDocumentException : RepositoryException
    {
        public MissingDocumentException(string message)
            : base(message, IHEStatusType.ErrorDocumentDoesNotExist)
        {
        }

        public MissingDocumentException(string uniqueId, long documentID)
            : this(FormattableString.Invariant($"The document with unique ID: {uniqueId} (document {documentID}) was not found."))
        {
        }
    }
}
