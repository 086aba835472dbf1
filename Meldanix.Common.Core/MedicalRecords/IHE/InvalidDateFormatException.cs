using System;

namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// A date value in a message is not in one of the supported formats.
    /// </summary>
    [Serializable]
    public class InvalidDateFormatException : RepositoryException
    {
        public InvalidDateFormatException(string message, IHEStatusType errorType)
            : base(message, errorType)
        {
        }
    }
}
