/*
 * Error details as strings: message, source, stack trace, method and error code.
 */
namespace Meldanix.Public
{
	public interface IServiceError : ISupportCustomXmlFormat
	{
		string Message { get; }

		string Source { get; }

		string StackTrace { get; }

		string Method { get; }

		string ErrorCode { get; }
	}
}
