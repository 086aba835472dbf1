/*
 * Creates a new document query for a session.
 */
namespace Meldanix.Providers
{
    public interface IDocumentQueryProvider
    {
        IDocumentQuery Create(ISession session);
    }
}
