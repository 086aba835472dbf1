/*
 * Fetches one document by its long ID within a session.
 */
namespace Meldanix.Providers
{
    public interface IDocumentProvider
    {
        IDocument GetDocument(ISession session, long id);
    }
}
