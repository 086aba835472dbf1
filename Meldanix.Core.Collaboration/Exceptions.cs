using System;
using System.Runtime.Serialization;

namespace Meldanix.Core.Collaboration
{
	/// <summary>
	/// Exception that is thrown when a Collaboration item trying to be added to the system already exists.
	/// </summary>
	public class CollaborationItemExistsException : CollaborationUnknownException
	{
		/// <summary>
		/// Symbolic constant representing the HResult for this exception
		/// </summary>
		private const int HRESULT = -2147453183;

		/// <summary>
		/// Basic constructor
		/// </summary>
		public CollaborationItemExistsException()
			: base()
		{
			// Every constructor sets HResult after the base constructor has set its own value, so
			// the most derived type's code is the one that remains.
			HResult = HRESULT;
		}

		/// <summary>
		/// Constructor with message
		/// </summary>
		/// <param name="message">Message to be returned with exception</param>
		public CollaborationItemExistsException(string message) : base(message)
		{
			HResult = HRESULT;
		}

		/// <summary>
		/// Constructor for serialization
		/// </summary>
		/// <param name="info">Serialization information</param>
		/// <param name="context">Streaming context for serialization</param>
		public CollaborationItemExistsException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// After deserialization, HResult is reset to this type's constant and does not keep
			// the serialized value.
			HResult = HRESULT;
		}

		/// <summary>
		/// Constructor with message and an inner exception
		/// </summary>
		/// <param name="message">Message for the exception</param>
		/// <param name="innerException">Inner exception</param>
		public CollaborationItemExistsException(string message, Exception innerException) : base(message, innerException)
		{
			HResult = HRESULT;
		}
	}

	/// <summary>
	/// Exception that is thrown when a user is trying to perform a task
	/// they don't have rights to
	/// </summary>
    public class CollaborationInsufficientRightsException : CollaborationUnknownException
    {
		/// <summary>
		/// Symbolic constant representing the HResult for this exception
		/// </summary>
		private const int HRESULT = -2147453182;

		/// <summary>
		/// Basic constructor
		/// </summary>
		public CollaborationInsufficientRightsException() : base()
		{
			HResult = HRESULT;
		}

		/// <summary>
		/// Constructor with message
		/// </summary>
		/// <param name="message">Message to be returned with exception</param>
		public CollaborationInsufficientRightsException(string message) : base(message)
		{
			HResult = HRESULT;
		}

		/// <summary>
		/// Constructor for serialization
		/// </summary>
		/// <param name="info">Serialization information</param>
		/// <param name="context">Streaming context for serialization</param>
		public CollaborationInsufficientRightsException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			HResult = HRESULT;
		}

		/// <summary>
		/// Constructor with message and an inner exception
		/// </summary>
		/// <param name="message">Message for the exception</param>
		/// <param name="innerException">Inner exception</param>
		public CollaborationInsufficientRightsException(string message, Exception innerException) : base(message, innerException)
		{
			HResult = HRESULT;
		}
	}

	/// <summary>
	/// Exception that is thrown when a required Collaboration object is not found when
	/// calling a Collaboration method
	/// </summary>
	public class CollaborationInvalidStateException : CollaborationUnknownException
    {
		/// <summary>
		/// Symbolic constant representing the HResult for this exception
		/// </summary>
		private const int HRESULT = -2147453181;

		/// <summary>
		/// Basic constructor
		/// </summary>
		public CollaborationInvalidStateException()
			: base()
		{
			// Set again here because the base constructor has just assigned the base type's
			// HResult.
			HResult = HRESULT;
		}

		/// <summary>
		/// Constructor with message
		/// </summary>
		/// <param name="message">Message to be returned with exception</param>
		public CollaborationInvalidStateException(string message) : base(message)
		{
			HResult = HRESULT;
		}

		/// <summary>
		/// Constructor for serialization
		/// </summary>
		/// <param name="info">Serialization information</param>
		/// <param name="context">Streaming context for serialization</param>
		public CollaborationInvalidStateException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			HResult = HRESULT;
		}

		/// <summary>
		/// Constructor with message and an inner exception
		/// </summary>
		/// <param name="message">Message for the exception</param>
		/// <param name="innerException">Inner exception</param>
		public CollaborationInvalidStateException(string message, Exception innerException) : base(message, innerException)
		{
			HResult = HRESULT;
		}
	}

	/// <summary>
	/// Exception that is thrown when trying to perform an operation on a closed workspace
	/// </summary>
	public class CollaborationWorkspaceClosedException : CollaborationUnknownException
	{
		/// <summary>
		/// Symbolic constant representing the HResult for this exception
		/// </summary>
		private const int HRESULT = -2147453181;

		/// <summary>
		/// Basic constructor
		/// </summary>
		public CollaborationWorkspaceClosedException()
			: base()
		{
			// Carries the same HResult constant as CollaborationInvalidStateException, so callers
			// that switch on HResult cannot tell the two apart.
			HResult = HRESULT;
		}

		/// <summary>
		/// Constructor with message
		/// </summary>
		/// <param name="message">Message to be returned with exception</param>
		public CollaborationWorkspaceClosedException(string message) : base(message)
		{
			HResult = HRESULT;
		}

		/// <summary>
		/// Constructor for serialization
		/// </summary>
		/// <param name="info">Serialization information</param>
		/// <param name="context">Streaming context for serialization</param>
		public CollaborationWorkspaceClosedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			HResult = HRESULT;
		}

		/// <summary>
		/// Constructor with message and an inner exception
		/// </summary>
		/// <param name="message">Message for the exception</param>
		/// <param name="innerException">Inner exception</param>
		public CollaborationWorkspaceClosedException(string message, Exception innerException) : base(message, innerException)
		{
			HResult = HRESULT;
		}
	}

	/// <summary>
	/// Exception that is thrown by Collaboration methods that are not encompassed in a 
	/// Collaboration exception/or there is no known cause for the error
	/// </summary>
	public class CollaborationUnknownException : ApplicationException
    {
		/// <summary>
		/// Symbolic constant representing the HResult for this exception
		/// </summary>
		private const int HRESULT = -2147453179;

		/// <summary>
		/// Basic constructor
		/// </summary>
		public CollaborationUnknownException()
			: base()
        {
			// This is the fallback code. Each derived type overwrites it in its own constructor
			// body.
			HResult = HRESULT;
		}

		/// <summary>
		/// Constructor with message
		/// </summary>
		/// <param name="message">Message to be returned with exception</param>
		public CollaborationUnknownException(string message) : base(message)
		{
			HResult = HRESULT;
		}

		/// <summary>
		/// Constructor for serialization
		/// </summary>
		/// <param name="info">Serialization information</param>
		/// <param name="context">Streaming context for serialization</param>
		public CollaborationUnknownException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			HResult = HRESULT;
		}

		/// <summary>
		/// Constructor with message and an inner exception
		/// </summary>
		/// <param name="message">Message for the exception</param>
		/// <param name="innerException">Inner exception</param>
		public CollaborationUnknownException(string message, Exception innerException) : base(message, innerException)
		{
			HResult = HRESULT;
		}
	}
}
