using System;

namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// A streamed document arrived without byte data; the transaction ends with ByteDataFailure.
    /// </summary>
    [Serializable]
    public class MissingDocumentByteDataException : RepositoryException
    {
        public MissingDocumentByteDataException(string message)
            : base(message, IHEStatusType.ByteDataFailure)
        {
        }
    }
}
