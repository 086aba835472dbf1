/*
 * Builds an OID string for a resource of a given type and id.
 */
namespace Meldanix.Core.FHIR.Data
{
	public interface IIdentifierProvider
	{
		string GenerateOID(ResourceType resourceType, long id);
	}
}
