/*
 * Releases a document's checkout lock when disposed. DocumentLockProvider hands one out only after
 * its lock succeeds, so the caller frees the lock with a using block.
 */
using System;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  class DocumentCheckoutLockPM : IDisposable
  {
    /// <summary>
    /// Stored by the constructor but never read in this class; only the document is needed to
    /// unlock.
    /// </summary>
    private Session _session;
    private Document _document;
    private bool disposedValue;

    public DocumentCheckoutLockPM(Session session, Document document)
    {
      _session = session;
      _document = document;
    }

    protected virtual void Dispose(bool disposing)
    {
      // Guards against a second Dispose call, so the checkout lock is released at most once.
      if (!disposedValue)
      {
        if (disposing)
        {
          try
          {
            // Any exception from the unlock is swallowed, so Dispose never throws even if the lock
            // is already gone.
            _document.TryUnlock(LockTypes.Checkout);
          }
          catch
          {
          }
        }

        disposedValue = true;
      }
    }

    public void Dispose()
    {
      Dispose(true);
    }
  }
}
