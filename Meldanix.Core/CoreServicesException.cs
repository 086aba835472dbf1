/*
 * Defines an exception that can carry a string error code alongside the message and an optional
 * inner exception. The first four constructors take an hResult and keep the base HResult when it
 * is 0. The int-only constructor sets HResult even when it is 0. ErrorCode stays null for the two
 * constructors that take no errorCode.
 */
using System;
using System.Runtime.Serialization;

namespace Meldanix.Core
{
    [Serializable]
    public sealed class CoreServicesException : Exception
    {
        private readonly string _errorCode;

        public CoreServicesException(string msg, string errorCode, int hResult = 0) : base(msg)
        {
            _errorCode = errorCode;

            // 0 means "not given", so the base class default HResult stays.
            if (hResult != 0)
            {
                HResult = hResult;
            }
        }

        public CoreServicesException(string msg, string errorCode, Exception innerException, int hResult = 0) : base(msg, innerException)
        {
            _errorCode = errorCode;

            if (hResult != 0)
            {
                HResult = hResult;
            }
        }

        public CoreServicesException(SerializationInfo info, string errorCode, StreamingContext context, int hResult = 0) : base(info, context)
        {
            _errorCode = errorCode;

            if (hResult != 0)
            {
                HResult = hResult;
            }
        }

        /// <summary>
        /// No message and no error code; HResult is taken as given, 0 included.
        /// </summary>
        public CoreServicesException(int hResult)
        {
            HResult = hResult;
        }
        public CoreServicesException(string msg, int hResult) : base(msg)
        {
            if (hResult != 0)
            {
                HResult = hResult;
            }
        }

        /// <summary>
        /// Null when the exception came from either constructor that takes no errorCode.
        /// </summary>
        public string ErrorCode
        {
            get
            {
                return _errorCode;
            }
        }
    }
}
