/*
 * Turns an IServiceError from a service call into a .NET exception. The nested translator writes
 * the error's message, stack trace, source and a serializable copy of the error into a
 * SerializationInfo shaped like a ServiceException. ConvertToServiceException feeds that info to
 * ServiceException's non-public serialization constructor through reflection. The Create methods
 * then make that ServiceException the inner exception of either a code-specific exception or a
 * UnityAPIException. They pass along the error the rebuilt exception exposes, or the original
 * error when it exposes none.
 */
#region Using Directives

using Meldanix.Public;
using Meldanix.Types;
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;

#endregion

namespace Meldanix.Unity
{
    internal static class ServiceErrorUtility
    {
        /// <summary>
        /// The SerializationInfo is filled by the translator rather than read from a stream, so
        /// ServiceException is built from the error's fields without any serialized data.
        /// </summary>
        public static ServiceException ConvertToServiceException(IServiceError error)
        {
            // Now we can deserialize this into a ServiceException
            var info =
                new SerializationInfo(typeof(ServiceException), new FormatterConverter());
            var context = new StreamingContext(StreamingContextStates.All);
            ((ISerializable)new SerializationTranslator(error)).GetObjectData(info, context);
            // This looks up ServiceException's non-public (SerializationInfo, StreamingContext)
            // constructor, the one that deserialization uses, and runs it on the filled info.
            return
                (ServiceException)typeof(ServiceException).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null,
                                                                           new[] { typeof(SerializationInfo), typeof(StreamingContext) }, null).Invoke(new object[] { info, context });
        }

        public static Exception CreateGeneralServiceException(IServiceError error)
        {
            var exception = ConvertToServiceException(error);
            // The ServiceException built above becomes the inner exception, and its Error is
            // preferred over the caller's error when both exist.
            error = SelectUpdatedErrorOrFallback(exception, error);
            return CreateGeneralServiceException(error, exception);
        }

        public static Exception CreateGeneralServiceException(IServiceError error, Exception innerException)
        {
            // A switch on a null string matches no case, so a null ErrorCode falls through to
            // UnityAPIException like any unknown code. For example, "QUERY_METER_EXCEEDED" yields
            // a QueryMeterException.
            switch (error.ErrorCode)
            {
                case "SESSION_AUTHENTICATION_FAILED":
                    return new AuthenticationFailedException(error, innerException);
                case "BATCHSTATUS_INVALID":
                    return new BatchStatusInvalidException(error, innerException);
                case "CRYPTOCONFIGSETTING_NOTSUPPORTED":
                    return new CryptoConfigSettingNotSupportedException(error, innerException);
                case "DATABASEVERSION_NOTSUPPORTED":
                    return new DatabaseVersionNotSupportedException(error, innerException);
                case "INVALID_LICENSING":
                    return new InvalidLicensingException(error, innerException);
                case "AUTHENTICATION_INVALID_LOGIN":
                    return new InvalidLoginException(error, innerException);
                case "MAX_CONCURRENT_LICENSES":
                    return new MaxConcurrentLicensesException(error, innerException);
                case "MAX_LICENSES":
                    return new MaxLicensesException(error, innerException);
                case "LICENSE_NOT_AVAILABLE":
                    return new NamedLicenseNotAvailableException(error, innerException);
                case "QUERY_METER_EXCEEDED":
                    return new QueryMeterException(error, innerException);
                case "SESSION_NOT_FOUND":
                    return new SessionNotFoundException(error, innerException);
                case "SESSION_SYSTEM_LOCKEDOUT":
                    return new SystemLockedOutException(error, innerException);
            }

            return new UnityAPIException(error, innerException);
        }

        public static Exception CreateUnityClientServiceException(IServiceError error)
        {
            var exception = ConvertToServiceException(error);
            error = SelectUpdatedErrorOrFallback(exception, error);
            return CreateUnityClientServiceException(error, exception);
        }

        /// <summary>
        /// Unlike the general path, this does no ErrorCode mapping; every error becomes a
        /// UnityAPIException.
        /// </summary>
        public static Exception CreateUnityClientServiceException(IServiceError error, Exception innerException)
        {
            return new UnityAPIException(error, innerException);
        }

        private static IServiceError SelectUpdatedErrorOrFallback(ServiceException exception, IServiceError fallback)
        {
            // A null Error on the rebuilt exception falls back to the caller's original error.
            return exception.Error ?? fallback;
        }

        #region Nested type: SerializationTranslator

        [Serializable]
        private class SerializationTranslator : ISerializable
        {
            private const int CoreEException = unchecked((int)-2146233088);

            private IServiceError Error { get; }

            public SerializationTranslator(IServiceError error)
            {
                Error = error;
            }

            /// <summary>
            /// Deserializing this type through this constructor always throws; the type only writes
            /// data.
            /// </summary>
            protected SerializationTranslator(SerializationInfo info, StreamingContext context)
            {
                throw new NotImplementedException(
                    string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} should not be deserialized.",
                                  GetType().FullName));
            }

            void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
            {
                // SetType makes the info describe a ServiceException, not this translator, so the
                // reflected constructor accepts it. The keys below follow System.Exception's
                // serialized field names.
                info.SetType(typeof(ServiceException));
                info.AddValue("ClassName", typeof(ServiceException).ToString(), typeof(string));
                info.AddValue("Message", Error.Message, typeof(string));
                info.AddValue("InnerException", null, typeof(Exception));
                info.AddValue("HelpURL", null, typeof(string));
                info.AddValue("StackTraceString", Error.StackTrace, typeof(string));
                info.AddValue("RemoteStackTraceString", null, typeof(string));
                info.AddValue("RemoteStackIndex", 0, typeof(int));
                info.AddValue("ExceptionMethod", null, typeof(string));
                info.AddValue("HResult", CoreEException, typeof(int));
                info.AddValue("Source", Error.Source, typeof(string));
                var errorType = Error.GetType();
                // A non-serializable error type stores null under "ServiceError", so only the
                // message, stack trace and source carry over.
                var serviceError = errorType.IsSerializable ? CastOrConvertToServiceError(Error, errorType) : null;
                info.AddValue("ServiceError", serviceError, typeof (IServiceError));
            }

            private static ServiceError CastOrConvertToServiceError(IServiceError error, Type errorType)
            {
                // Anything whose runtime type is not exactly ServiceError is copied field by
                // field, including subclasses of ServiceError. A null error passes through the
                // cast as null.
                if (error != null && errorType != typeof (ServiceError))
                {
                    return new ServiceError(error.Message, error.ErrorCode, error.Source, error.StackTrace, error.Method);
                }

                return (ServiceError) error;
            }
        }

        #endregion
    }
}
