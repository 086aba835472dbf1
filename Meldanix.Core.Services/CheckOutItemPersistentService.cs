/*
 * Passes the public persistent check-out lookup on to the core implementation. It reports the
 * found item, or null with false, through the out parameter.
 */
using Meldanix.Services;

namespace Meldanix.Core.Services
{
    internal class CheckOutItemPersistentService : ICheckOutItemPersistentService
    {
        public bool TryGetCheckOutItem(ISession session, long docID, out ICheckOutItemPersistent coItem)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, nameof(session));

            // The explicit cast throws InvalidCastException for any ISession that is not a core
            // Session.
            if (CheckOutItemPersistent.TryGetCheckOutItem((Session)session, docID, out var checkOutItem))
            {
                coItem = checkOutItem;
                return true;
            }

            coItem = null;
            return false;
        }
    }
}
