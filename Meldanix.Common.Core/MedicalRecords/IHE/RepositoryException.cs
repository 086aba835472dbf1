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
        /// <summary>
        /// An error of the repository itself; the transaction ends with RepositoryError.
        /// </summary>
        public RepositoryException(string message)
            : this(message, IHEStatusType.RepositoryError)
        {
        }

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

        /// <summary>
        /// Wraps an unexpected error from the repository's own storage; the transaction ends with
        /// RepositoryError.
        /// </summary>
        public RepositoryException(Exception innerException)
            : this(innerException.Message, IHEStatusType.RepositoryError, innerException)
        {
        }

        public IHEStatusType ErrorType { get; private set; }
    }
}
