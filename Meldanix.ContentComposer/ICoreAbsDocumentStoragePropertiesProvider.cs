/*
 * Creates a new set of document storage properties, whose values are settable.
 */
namespace Meldanix.ContentComposer
{
	public interface ICoreAbsDocumentStoragePropertiesProvider
	{
		ICoreAbsDocumentStorageProperties Create();
	}
}
