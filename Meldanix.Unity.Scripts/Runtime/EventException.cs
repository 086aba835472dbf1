using System;
using System.Runtime.Serialization;

namespace Meldanix.Unity.Scripts.Runtime
{
    /// <summary>
    /// Serializable, with the serialization constructor, so derived exceptions can cross domain
    /// boundaries.
    /// </summary>
    [Serializable]
    internal abstract class EventException : ApplicationException
    {
        /// <summary>
        /// Initializes a new instance of the EventException class.
        /// </summary>
        protected EventException(String message) : base(message)
        {
        }


        /// <summary>
        /// Initializes a new instance of the EventException class.
        /// </summary>
        protected EventException(String message, Exception innerException) : base(message, innerException)
        {
        }


        /// <summary>
        /// Initializes a new instance of the EventException class.
        /// </summary>
        protected EventException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
