using Meldanix.Logging;

namespace Meldanix.Core.Distribution
{
	/// <summary>
	/// Represents a result of calling Distribution Service Request Completion methods.
	/// </summary>
	public class RequestCompletionResult
	{
		/// <summary>
		/// Initializes a new instance of RequestCompletionResult.
		/// </summary>
		public RequestCompletionResult(bool complete, long requestID)
		{
			Complete = complete;
			RequestID = requestID;
		}

		/// <summary>
		/// Indicates whether fax request is complete.
		/// </summary>
		public bool Complete { get; private set; }

		/// <summary>
		/// Request ID.
		/// </summary>
		public long RequestID { get; private set; }

		/// <summary>
		/// Builds a RequestCompletionResult whose Complete property is set to true.
		/// </summary>
		public static RequestCompletionResult SuccessfulCompleteionResult(long requestID)
		{
			// Shortcut for a finished request; the ID is carried through unchanged.
			return new RequestCompletionResult(true, requestID);
		}

		/// <summary>
		/// Builds a RequestCompletionResult whose Complete property is set to false.
		/// </summary>
		public static RequestCompletionResult UnsuccessfulCompleteionResult(long requestID)
		{
			// Shortcut for an unfinished request; the ID is still kept so callers can report which
			// one.
			return new RequestCompletionResult(false, requestID);
		}
	}
}
