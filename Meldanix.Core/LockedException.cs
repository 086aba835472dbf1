using System;
using System.Runtime.Serialization;

namespace Meldanix.Core
{
    /// <summary>
    /// Thrown when the item is locked by a different user; UserInfo, when supplied, identifies the
    /// holder.
    /// </summary>
    [Serializable]
    public class LockedByAnotherUserException : ApplicationException
    {
        /// <summary>
        /// Each lock exception sets a fixed HRESULT so callers can recognise it by code as well as
        /// by type.
        /// </summary>
        private const int HRESULT = -2147220733;

        /// <summary>
        /// Gets the HRESULT and message to <see cref="Meldanix.Core.LockedByAnotherUserException">LockedByAnotherUserException</see> class.
        /// </summary>
        public LockedByAnotherUserException()
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Gets the HRESULT and message to <see cref="Meldanix.Core.LockedByAnotherUserException">LockedByAnotherUserException</see> class.
        /// </summary>
        /// <paramref nme="message">The message that describes the error.</paramref>
        public LockedByAnotherUserException(string message, UserInfo userInfo)
            : base(message)
        {
            HResult = HRESULT;
            // Only this constructor sets UserInfo; every other one leaves it null, including after
            // deserialization.
            UserInfo = userInfo;
        }

        /// <summary>
        /// Gets the HRESULT and message to <see cref="Meldanix.Core.LockedByAnotherUserException">LockedByAnotherUserException</see> class.
        /// </summary>
        public LockedByAnotherUserException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The HRESULT is assigned again after base deserialization, so the fixed code wins
            // over any serialized value.
            HResult = HRESULT;
        }

        /// <summary>
        /// Gets the HRESULT, message and inner exception to <see cref="Meldanix.Core.LockedByAnotherUserException">LockedByAnotherUserException</see> class.
        /// </summary>
        /// <paramref nme="message">The message that describes the error.</paramref>
        /// <paramref nme="innerException">The exception that is the cause of the current exception, or a null reference if no inner exception is specified.</paramref>
        public LockedByAnotherUserException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Gets information about the user object that locked the content.
        /// </summary>
        public UserInfo UserInfo { get; private set; }
    }

    /// <summary>
    /// Thrown when the item is already locked by the current user, for example from another
    /// session.
    /// </summary>
    [Serializable]
    public class LockedBySameUserException : ApplicationException
    {
        private const int HRESULT = -2147220726;

        /// <summary>
        /// Gets the HRESULT and message to <see cref="Meldanix.Core.LockedBySameUserException">LockedBySameUserException</see> class.
        /// </summary>
        public LockedBySameUserException()
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Gets the HRESULT and message to <see cref="Meldanix.Core.LockedBySameUserException">LockedBySameUserException</see> class.
        /// </summary>
        /// <paramref nme="message">The message that describes the error.</paramref>
        public LockedBySameUserException(string message, UserInfo userInfo)
            : base(message)
        {
            HResult = HRESULT;
            // Only this constructor sets UserInfo; it stays null otherwise, including after
            // deserialization.
            UserInfo = userInfo;
        }

        /// <summary>
        /// Gets the HRESULT and message to <see cref="Meldanix.Core.LockedBySameUserException">LockedBySameUserException</see> class.
        /// </summary>
        public LockedBySameUserException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Gets the HRESULT, message and inner exception to <see cref="Meldanix.Core.LockedBySameUserException">LockedBySameUserException</see> class.
        /// </summary>
        /// <paramref nme="message">The message that describes the error.</paramref>
        /// <paramref nme="innerException">The exception that is the cause of the current exception, or a null reference if no inner exception is specified.</paramref>
        public LockedBySameUserException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Gets information about the user object that locked the content.
        /// </summary>
        public UserInfo UserInfo { get; private set; }
    }

    /// <summary>
    /// Thrown when a database mutex could not be acquired.
    /// </summary>
    [Serializable]
    public class AttainDBMutexException : ApplicationException
    {
        private const int HRESULT = -2147220731;

        /// <summary>
        /// Gets the HRESULT and message to <see cref="Meldanix.Core.AttainDBMutexException">AttainDBMutexException</see> class.
        /// </summary>
        public AttainDBMutexException()
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Gets the HRESULT and message to <see cref="Meldanix.Core.AttainDBMutexException">AttainDBMutexException</see> class.
        /// </summary>
        /// <paramref nme="message">The message that describes the error.</paramref>
        public AttainDBMutexException(string message)
            : base(message)
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Gets the HRESULT and message to <see cref="Meldanix.Core.AttainDBMutexException">AttainDBMutexException</see> class.
        /// </summary>
        public AttainDBMutexException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Gets the HRESULT, message and inner exception to <see cref="Meldanix.Core.AttainDBMutexException">AttainDBMutexException</see> class.
        /// </summary>
        /// <paramref nme="message">The message that describes the error.</paramref>
        /// <paramref nme="innerException">The exception that is the cause of the current exception, or a null reference if no inner exception is specified.</paramref>
        public AttainDBMutexException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = HRESULT;
        }
    }

    /// <summary>
    /// Thrown when a database mutex could not be released.
    /// </summary>
    [Serializable]
    public class ReleaseDBMutexException : ApplicationException
    {
        private const int HRESULT = -2147220730;

        /// <summary>
        /// Gets the HRESULT and message to <see cref="Meldanix.Core.ReleaseDBMutexException">ReleaseDBMutexException</see> class.
        /// </summary>
        public ReleaseDBMutexException()
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Gets the HRESULT and message to <see cref="Meldanix.Core.ReleaseDBMutexException">ReleaseDBMutexException</see> class.
        /// </summary>
        /// <paramref nme="message">The message that describes the error.</paramref>
        public ReleaseDBMutexException(string message)
            : base(message)
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Gets the HRESULT and message to <see cref="Meldanix.Core.ReleaseDBMutexException">ReleaseDBMutexException</see> class.
        /// </summary>
        public ReleaseDBMutexException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            HResult = HRESULT;
        }

        /// <summary>
        /// Gets the HRESULT, message and inner exception to <see cref="Meldanix.Core.ReleaseDBMutexException">ReleaseDBMutexException</see> class.
        /// </summary>
        /// <paramref nme="message">The message that describes the error.</paramref>
        /// <paramref nme="innerException">The exception that is the cause of the current exception, or a null reference if no inner exception is specified.</paramref>
        public ReleaseDBMutexException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = HRESULT;
        }
    }

    /// <summary>
    /// Unlike the other lock exceptions, this one sets no HRESULT of its own and keeps the base
    /// default.
    /// </summary>
    [Serializable]
    public class UnableToObtainLockException : ApplicationException
    {
        public UnableToObtainLockException()
        {
        }

        public UnableToObtainLockException(string message)
            : base(message)
        {
        }

        public UnableToObtainLockException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public UnableToObtainLockException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
