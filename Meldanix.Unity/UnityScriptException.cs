using System;
using System.Runtime.Serialization;

namespace Meldanix.Unity
{
	/// <summary>
	/// User code thrown by a custom script should be handled by a class that derives from <see cref="UnityScriptException"/>
	/// </summary>
	[Serializable]
	public class UnityScriptException : ApplicationException
	{
        /// <summary>
        /// Used whenever the message is null. An empty string is kept as it is, not replaced.
        /// </summary>
        private const string DefaultMessage = "An unknown exception occurred within custom Unity Script code.";

        /// <summary>
        /// Create an exception with a default body when custom code failed
        /// </summary>
		public UnityScriptException() : base( CreateMessage( null ) )
		{
		}

	    /// <summary>
	    /// create an exception with an custom exception message
	    /// </summary>
	    /// <param name="message">The message of the exception</param>
	    public UnityScriptException(string message) : base ( CreateMessage( message ) )
		{
		}

	    /// <summary>
	    /// Create an exception when a custom code fails
	    /// </summary>
	    /// <param name="message">the message of the exception being created</param>
        /// <param name="innerException">the <see cref="Exception"/> being thrown and wrapped in this exception</param>
	    public UnityScriptException( string message, Exception innerException )
		    : base( CreateMessage( message ), innerException )
		{
		}

	    /// <summary>
	    /// Create an exception with serialized context
	    /// </summary>
		/// <param name="info">Contains the serialization information - presumably deserialized at this point</param>
		/// <param name="context">The context where this object will be/was serialized</param>
		protected UnityScriptException( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}

	    private static string CreateMessage(string message)
	    {
	        // Unlike UnityAPIException, this adds no prefix, so the caller's message is shown
	        // unchanged.
	        return message ?? DefaultMessage;
	    }
	}
}
