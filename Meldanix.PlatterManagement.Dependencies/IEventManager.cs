/*
 * Tells the host that a document has been committed.
 */
namespace Meldanix.PlatterManagement.Dependencies
{
    public interface IEventManager
    {
        void OnCommitDocument(IDocumentPM document);
    }
}
