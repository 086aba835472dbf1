/*
 * Stores page data as a new document with the given properties and returns it.
 */
namespace Meldanix.ContentComposer
{
	public interface ICoreAbsStorageProvider
	{
		IDocument StoreNewDocument( IPageData pd, ICoreAbsDocumentStorageProperties props );
	}
}
