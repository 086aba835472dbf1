/*
 * Signals a missing resource; an empty message gets the base default text.
 */
namespace Meldanix.ShareBaseSdk.Exceptions
{
	public class NotFoundException : ShareBaseException
	{
		public NotFoundException(string message) : base(message)
		{
		}
	}
}
