/*
 * Passes the public standard check-out lookup on to the core implementation. On a miss it returns
 * false and sets the out item to null.
 */
using Meldanix.Services;

namespace Meldanix.Core.Services
{
    internal class CheckOutItemStandardService : ICheckOutItemStandardService
    {
        public bool TryGetCheckOutItem(ISession session, long docID, out ICheckOutItemStandard coItem)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, nameof(session));

            // Only a core Session passes this cast; any other ISession throws
            // InvalidCastException.
            if (CheckOutItemStandard.TryGetCheckOutItem((Session)session, docID, out var checkOutItem))
            {
                coItem = checkOutItem;
                return true;
            }

            coItem = null;
            return false;
        }
    }
}
