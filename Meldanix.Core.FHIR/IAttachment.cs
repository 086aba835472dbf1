/*
 * One attachment's size, hash, content type and resource identifier.
 */
namespace Meldanix.Core.FHIR
{
	public interface IAttachment
	{
		long Size { get; }
		string Hash { get; }
		string ContentType { get; }
		string ResourceIdentifier { get; }
	}
}
