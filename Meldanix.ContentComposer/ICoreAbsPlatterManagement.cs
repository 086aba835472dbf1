/*
 * Opens a readable stream over a document page's stored content.
 */
namespace Meldanix.ContentComposer
{
	public interface ICoreAbsPlatterManagement
	{
		IAbsStream GetDocStream( IDocumentPage page );
	}
}
