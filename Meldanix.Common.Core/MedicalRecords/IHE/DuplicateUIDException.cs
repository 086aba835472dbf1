using System;

namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// A submitted document entry carries a unique ID that a different stored entry already holds;
    /// the transaction ends with DuplicateDocument.
    /// </summary>
    [Serializable]
    public class DuplicateUIDException : RepositoryException
    {
        public DuplicateUIDException(string uniqueId)
            : base(FormattableString.Invariant($"The document unique ID: {uniqueId} is already used by another document."), IHEStatusType.DuplicateDocument)
        {
        }
    }
}
