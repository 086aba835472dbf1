using System;
using System.Runtime.Serialization;

namespace Meldanix.Core.Media.Twistage
{
    #region MediaException
    /// <summary>
    /// Wraps all exceptions thrown by the Media module
    /// </summary>
	[Serializable()]
    public class MediaException : System.Exception
    {
        /// <summary>
        /// Initializes a new instance of the MediaSharp.MediaException class with no
        /// error message or reference to the inner exception that is the cause of this
        /// exception
        /// </summary>
        public MediaException() : base() { }

        /// <summary>
        /// Initializes a new instance of the MediaSharp.MediaException class with a specified
        /// error message and without reference to the inner exception that is the
        /// cause of this exception
        /// </summary>
        /// <param name="format">The format of the error message.</param>
        /// <param name="args">The arguments to substitute into the error message.</param>
        public MediaException(string format, params object[] args)
            : base(System.String.Format(format, args))
        {
        }

        /// <summary>
        /// Initializes a new instance of the MediaSharp.MediaException class with a specified
        /// error message and without reference to the inner exception that is the cause
        /// of this exception
        /// </summary>
        /// <param name="format">The format of the error message.</param>
        /// <param name="innerException">
        ///     The exception that is the cause of the current exception, or null
        ///     if no inner exception is specified.
        /// </param>
        /// <param name="args">The arguments to substitute into the error message.</param>
        public MediaException(string format, System.Exception innerException, params object[] args)
            : base(System.String.Format(format, args), innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MediaSharp.MediaException class with a
        /// specified error message and references to the inner exception that is the
        /// cause of this exception
        /// </summary>
        /// <param name="message">An error message</param>
        /// <param name="innerException">
        ///		The exception that is the cause of the current exception, or null if
        ///		no inner exception is specified.
        /// </param>
        public MediaException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MediaSharp.MediaException class with a
        /// specified error message.
        /// </summary>
        /// <param name="message">An error message</param>
        public MediaException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MediaException class with serialized data.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException">The info parameter is null.</exception>
        /// <exception cref="System.Runtime.Serialization.SerializationException">The class name is null or Exception.HResult is zero (0).</exception>
        protected MediaException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
    #endregion

    #region IllegalInputException
    /// <summary>
    /// Indicates that invalid input is being passed to the Media module. An example
    /// of this is trying to pass an empty string where the function specifically
    /// doesn't allow it.
    /// </summary>
	[Serializable()]
    public class IllegalInputException : MediaException
    {
        /// <summary>
        /// Initializes a new instance of the MediaSharp.IllegalInputException class with
        /// no error message or reference tothe inner exception that is the cause of
        /// this exception.
        /// </summary>
        public IllegalInputException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Media.IllegalInputException class with a specified
        /// error message and without reference to the inner exception that is the cause
        /// of this exception
        /// </summary>
        /// <param name="message">An error message</param>
        public IllegalInputException(string message)
            : base("Error validating input. " + message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MediaSharp.IllegalInputException class with a
        /// specified error message and references to the inner exception that is the
        /// cause of this exception.
        /// </summary>
        /// <param name="message">An error message</param>
        /// <param name="innerException">
        ///     The exception that is the cause of the current exception, or null if
        ///     no inner exception is specified.
        /// </param>
        public IllegalInputException(string message, System.Exception innerException)
            : base("Error validating input: " + message + ". Inner exception status: ", innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the IllegalInputException class with serialized data.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException">The info parameter is null.</exception>
        /// <exception cref="System.Runtime.Serialization.SerializationException">The class name is null or Exception.HResult is zero (0).</exception>
        protected IllegalInputException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
    #endregion

    #region HttpClientException
    /// <summary>
    /// Gets thrown when there's an error with the HttpClient, generally involving some
    /// type of connection error
    /// </summary>
	[Serializable()]
    public class HttpClientException : MediaException
    {
        /// <summary>
        /// Initializes a new instance of the MediaSharp.HttpClientException class with
        /// no error message or reference tothe inner exception that is the cause of
        /// this exception.
        /// </summary>
        public HttpClientException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Media.HttpClientException class with a specified
        /// error message and without reference to the inner exception that is the cause
        /// of this exception
        /// </summary>
        /// <param name="message">An error message</param>
        public HttpClientException(string message)
            : base("HttpClient exception :" + message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MediaSharp.HttpClientException class with a
        /// specified error message and references to the inner exception that is the
        /// cause of this exception.
        /// </summary>
        /// <param name="message">An error message</param>
        /// <param name="innerException">
        ///     The exception that is the cause of the current exception, or null if
        ///     no inner exception is specified.
        /// </param>
        public HttpClientException(string message, System.Exception innerException)
            : base("HttpClient exception :" + message + ". Inner exception status: ", innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MediaSharp.HttpClientException class with a
        /// specified error message.
        /// </summary>
        /// <param name="message">An error message</param>
        public HttpClientException(string message, int code, string status)
            : base("HttpClient exception :" + message + " with code: " + code.ToString() + " and status: " + status)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HttpClientException class with serialized data.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException">The info parameter is null.</exception>
        /// <exception cref="System.Runtime.Serialization.SerializationException">The class name is null or Exception.HResult is zero (0).</exception>
        protected HttpClientException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
    #endregion
}
