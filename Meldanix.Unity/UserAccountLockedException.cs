using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Meldanix.Types;

namespace Meldanix.Unity
{
    /// <summary>
    /// An exception thrown indicating that a user account has been locked out.
    /// </summary>
    [Serializable]
    [Obsolete("This exception is no longer used.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class UserAccountLockedException : AuthenticationFailedException
    {
        /// <summary>
        /// Only the deserialization constructor exists, so this type cannot be constructed in code,
        /// only deserialized.
        /// </summary>
        private UserAccountLockedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
