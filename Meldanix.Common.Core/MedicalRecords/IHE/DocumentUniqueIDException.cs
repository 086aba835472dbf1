using System;

namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// A request names a document unique ID that is not valid or that matches no single stored
    /// document entry; the transaction ends with XDSDocumentUniqueIdError.
    /// </summary>
    [Serializable]
    public class DocumentUniqueIDException : RepositoryException
    {
        public DocumentUniqueIDException(string uniqueId)
            : base(FormattableString.Invariant($"The document unique ID: {uniqueId} is not valid."), IHEStatusType.XDSDocumentUniqueIdError)
        {
        }
    }
}
