/*
 * Purges a document within a session, as the given purge flags direct.
 */
namespace Meldanix.Services
{
    public interface IDocumentService
    {
        void Purge(ISession session, IDocument document, PurgeFlags flags);
    }
}
