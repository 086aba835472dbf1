using System;
using System.Runtime.Serialization;
using Meldanix.Public;
using SerializationInfo = System.Runtime.Serialization.SerializationInfo;
using StreamingContext = System.Runtime.Serialization.StreamingContext;

namespace Meldanix.Unity
{
    /// <summary>
    ///     The <see cref="UnityAPIException" /> is implemented as a <see cref="System.Exception" />. The exception is thrown
    ///     when an abnormal condition is encountered that the Unity API cannot interpret.
    /// </summary>
    /// <remarks>For example, an exception will be thrown if there is a null reference or if there is a business rule violation.</remarks>
    [Serializable]
    public class UnityAPIException : ApplicationException
    {
        /// <summary>
        /// Name under which the service error is stored during serialization; the constructor and
        /// GetObjectData must use the same key.
        /// </summary>
        private const string ServiceErrorSerializationKey = "ServiceError";

        /// <summary>
        ///     Specifies whether this exception represents a server error as opposed to a bad method call or some other
        ///     client-side error.
        /// </summary>
        [Obsolete( "See InnerException for details.", false )]
        [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
        public bool IsServerError
        {
            // All of the obsolete server properties follow this rule: they are null or false
            // whenever no service error was attached.
            get { return ServiceError != null; }
        }

        /// <summary>
        ///     The error code of the server error, or null if this exception is not a server error
        /// </summary>
        [Obsolete( "See InnerException for details.", false )]
        [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
        public string ServerErrorCode
        {
            get { return ServiceError == null ? null : ServiceError.ErrorCode; }
        }

        /// <summary>
        ///     The message of the server error, or null if this exception is not a server error
        /// </summary>
        [Obsolete( "See InnerException for details.", false )]
        [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
        public string ServerMessage
        {
            get { return ServiceError == null ? null : ServiceError.Message; }
        }

        /// <summary>
        ///     The server method that ran the code that generated the error, or null if this exception is not a server error
        /// </summary>
        [Obsolete( "See InnerException for details.", false )]
        [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
        public string ServerMethod
        {
            get { return ServiceError == null ? null : ServiceError.Method; }
        }

        /// <summary>
        ///     The source of the server error, or null if this exception is not a server error
        /// </summary>
        [Obsolete( "See InnerException for details.", false )]
        [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
        public string ServerSource
        {
            get { return ServiceError == null ? null : ServiceError.Source; }
        }

        /// <summary>
        ///     The server's stack trace of the error, or null if this exception is not a server error
        /// </summary>
        [Obsolete( "See InnerException for details.", false )]
        [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
        public string ServerStackTrace
        {
            get { return ServiceError == null ? null : ServiceError.StackTrace; }
        }

        /// <summary>
        /// Set only by the constructors that take an IServiceError, or restored from serialized
        /// data.
        /// </summary>
        private IServiceError ServiceError { get; }

        #region Constructors

        #region For Serialization

        /// <summary>
        ///     Initializes a new instance of this class with serialized data
        /// </summary>
        /// <param name="info">Contains the serialization information - presumably deserialized at this point</param>
        /// <param name="context">The context where this object will be/was serialized</param>
        protected UnityAPIException( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
            // Restores the error that GetObjectData stored, so a round trip keeps the server
            // details. The stored value may be null.
            ServiceError = (IServiceError)info.GetValue( ServiceErrorSerializationKey, typeof( IServiceError ) );
        }

        /// <summary>
        ///     Will be passed along its <paramref name="info" /> and <paramref name="context" />.
        ///     Then add <see cref="ServiceError" />'s value to <paramref name="info" />.
        /// </summary>
        public override void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            base.GetObjectData( info, context );
            // Writes the service error after the base data; its concrete type has to be
            // serializable for this to succeed.
            info.AddValue( ServiceErrorSerializationKey, ServiceError, typeof( IServiceError ) );
        }
        #endregion

        #region Public-Facing

        /// <summary>
        ///     Create the <see cref="UnityAPIException" />
        ///     <param name="message">the message of the exception being created</param>
        ///     <param name="innerException">the <see cref="Exception" /> being thrown and wrapped in this exception</param>
        /// </summary>
        internal UnityAPIException( string message, Exception innerException ) : base( CreateMessage( message ),
            innerException )
        {
        }

        /// <summary>
        ///     create an exception with an message as the body of the exception
        /// </summary>
        /// <param name="message">The text which is displayed when the exception is handled</param>
        internal UnityAPIException( string message ) : base( CreateMessage( message ) )
        {
        }
        #endregion

        #region Internal

        /// <summary>
        /// The string cast picks the message overload over the IServiceError one, giving the
        /// generic default message.
        /// </summary>
        internal UnityAPIException() : this( ( string )null )
        {
        }

        /// <summary>
        ///     create an exception with a service error as the body of the exception
        /// </summary>
        /// <param name="error">error message from the dms</param>
        internal UnityAPIException( IServiceError error ) : base( CreateMessage( error ) )
        {
            ServiceError = error;
        }

        /// <summary>
        ///     create an exception with a service error as the body of the exception
        /// </summary>
        /// <param name="error">error message from the dms</param>
        /// <param name="innerException">The <see cref="Exception" /> being wrapped in this API exception</param>
        internal UnityAPIException( IServiceError error, Exception innerException ) : base( CreateMessage( error ),
            innerException )
        {
            ServiceError = error;
        }

        /// <summary>
        ///     create an exception with a service error as the body of the exception
        /// </summary>
        /// <param name="message">Message the display as the exception body</param>
        /// <param name="error">error message from the dms, which is included as a detail to message</param>
        internal UnityAPIException( string message, IServiceError error ) : base( CreateMessage( message ) )
        {
            ServiceError = error;
        }
        #endregion
        #endregion

        private static string CreateMessage( string detail )
        {
            // Every message gets the "Unity API" prefix; a null or empty detail gives just the
            // prefix.
            if ( string.IsNullOrEmpty( detail ) ) return "An error occurred within the Unity API";
            return "An error occurred within the Unity API: " + detail;
        }

        private static string CreateMessage( IServiceError error )
        {
            if ( error == null ) return null;
            return CreateMessage( error.Message );
        }
    }
}
