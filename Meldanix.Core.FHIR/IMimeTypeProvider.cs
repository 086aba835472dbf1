/*
 * Finds a mime type for import by name, or by numeric id.
 */
namespace Meldanix.Core.FHIR
{
	public interface IMimeTypeProvider
	{
		IMimeType GetImportMimeType(string mimeType);
		IMimeType FromID(long id);
	}
}
