using System;

namespace Meldanix.Common.Core.Keywords.Exceptions
{
    /// <summary>
    /// A value that is not valid for its keyword type.
    /// </summary>
    [Serializable]
    public class InvalidKeywordValueException : Exception
    {
        public InvalidKeywordValueException()
        {
        }

        public InvalidKeywordValueException(string message)
            : base(message)
        {
        }

        public InvalidKeywordValueException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
