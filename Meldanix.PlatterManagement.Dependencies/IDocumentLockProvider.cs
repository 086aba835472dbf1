using System;

namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// Callers should dispose of the returned lock once the checkout is finished.
    /// </summary>
    public interface IDocumentLockProvider
    {
        /// <summary>
        /// Acquires the document lock required to checkout the specified document. This lock is necessary when trying to check
        /// out a document and assign it to the current user.
        /// 
        /// This method is required because not all datasources implement document locks at the database level, so we
        /// need to make sure the lock is created externally.
        /// </summary>
        /// <param name="itemnum"></param>
        /// <returns></returns>
        IDisposable AcquireDocumentCheckoutLock(long itemnum);
    }
}
