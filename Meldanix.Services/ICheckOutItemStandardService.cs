/*
 * Looks up the standard check-out item of a document ID and reports success through its bool
 * result.
 */
namespace Meldanix.Services
{
    public interface ICheckOutItemStandardService
    {
        bool TryGetCheckOutItem(ISession session, long docID, out ICheckOutItemStandard coItem);
    }
}
