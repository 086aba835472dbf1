using System;

namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// A document's type code matches no document type, and the community has no default inbound
    /// document type to fall back on; the transaction ends with RepositoryError.
    /// </summary>
    [Serializable]
    public class DefaultDocumentTypeNotResolvedException : RepositoryException
    {
        public DefaultDocumentTypeNotResolvedException(string message)
            : base(message, IHEStatusType.RepositoryError)
        {
        }
    }
}
