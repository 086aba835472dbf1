/*
 * Two abstract exception bases, one for bad configuration and one for bad data, both deriving from
 * ApplicationException. Each base only forwards a message, an optional inner exception, or
 * serialization state to ApplicationException. Concrete subclasses such as
 * UnknownOperationIDException supply the wording and any extra fields.
 */
using System;
using System.Runtime.Serialization;

namespace Meldanix.Unity.Scripts.Common
{
    [Serializable()]
    internal abstract class InvalidConfigurationException : ApplicationException
    {
        protected InvalidConfigurationException(string message)
            : base(message)
        {
        }

        protected InvalidConfigurationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor. Subclasses that add their own fields chain to it first and
        /// then read those fields back.
        /// </summary>
        protected InvalidConfigurationException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable()]
    internal abstract class InvalidDataException : ApplicationException
    {
        protected InvalidDataException(string message)
            : base(message)
        {
        }

        protected InvalidDataException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InvalidDataException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
