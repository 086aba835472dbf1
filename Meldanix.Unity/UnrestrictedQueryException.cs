using System;
using System.Runtime.Serialization;

namespace Meldanix.Unity
{
    /// <summary>
    /// An exception indicating that a <see cref="Meldanix.Unity.Query"/> is not restricted properly.
    /// </summary>
    [Serializable]
    public sealed class UnrestrictedQueryException : UnityAPIException
    {
        internal UnrestrictedQueryException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Deserialization constructor required by [Serializable].
        /// </summary>
        private UnrestrictedQueryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
