using System;

namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// A document's mime type is not configured for the community; the transaction ends with
    /// InvalidMimeType.
    /// </summary>
    [Serializable]
    public class UnsupportedMimeTypeException : RepositoryException
    {
        public UnsupportedMimeTypeException(string message)
            : base(message, IHEStatusType.InvalidMimeType)
        {
        }
    }
}
