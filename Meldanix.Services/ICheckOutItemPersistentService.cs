/*
 * Looks up the persistent check-out item of a document ID and reports success through its bool
 * result.
 */
namespace Meldanix.Services
{
    public interface ICheckOutItemPersistentService
    {
        bool TryGetCheckOutItem(ISession session, long docID, out ICheckOutItemPersistent coItem);
    }
}
