/*
 * Signals forbidden access; an empty message gets the base default text.
 */
namespace Meldanix.ShareBaseSdk.Exceptions
{
	public class ForbiddenAccessException : ShareBaseException
	{
		public ForbiddenAccessException(string message) : base(message)
		{
		}
	}
}
