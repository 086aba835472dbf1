using System;

namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// An error in an IHE repository transaction; ErrorType is the status the transaction ends
    /// with.
    /// </summary>
    [Serializable]
    public class RepositoryException : Exception
    {
        public RepositoryException(string message, IHEStatusType errorType)
            : base(message)
        {
            ErrorType = errorType;
        }

        public RepositoryException(string message, IHEStatusType errorType, Exception innerException)
            : base(message, innerException)
        {
            ErrorType = errorType;
        }

        public IHEStatusType ErrorType { get; private set; }
    }
}
