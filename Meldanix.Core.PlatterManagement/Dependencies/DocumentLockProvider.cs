/*
 * Tries to take a checkout lock on a document found by ID. On success it returns a
 * DocumentCheckoutLockPM whose Dispose releases the lock. It returns null when the lock is not
 * granted or anything throws.
 */
using Meldanix.PlatterManagement.Dependencies;
using System;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  internal class DocumentLockProvider : IDocumentLockProvider
  {
    private Session _session;

    public DocumentLockProvider(Session session)
    {
      _session = session;
    }

    public IDisposable AcquireDocumentCheckoutLock(long itemnum)
    {
        using (_session.Security.OverrideDocumentQuerySecurityChecks())
        {
            try
            {
                var document = Document.FromID(_session, itemnum);
                DocumentLockStatus lockStatus;
                // Both parts must hold: TryLock must return true and the reported status must be
                // Unlocked; otherwise control falls through to the final null.
                if (document.TryLock(LockTypes.Checkout, out lockStatus) && (lockStatus.Status == DocumentLock.Unlocked))
                {
                    // Return a wrapper to unlock document when disposed
                    return new DocumentCheckoutLockPM(_session, document);
                }
            }
            catch
            {
                // Errors from lookup or locking are reported as null, the same as a refused lock.
                return null;
            }
        }

        return null;
    }
  }
}
