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

        public InvalidKeywordValueException(string message, KeywordType keywordType, string value)
            : base(message)
        {
            KeywordType = keywordType;
            Value = value;
        }

        /// <summary>The keyword type the value was given for; null when not known.</summary>
        public KeywordType KeywordType { get; }

        /// <summary>The value that was rejected; null when not known.</summary>
        public string Value { get; }
    }
}
