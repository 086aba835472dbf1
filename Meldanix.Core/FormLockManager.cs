using System;
using System.Collections.Generic;

namespace Meldanix.Core
{
    /// <summary>
    /// Helper class that implements form persistence locking without using a trigger. The client must be able 
    /// to generate and remember a GUID between sessions. This can be done by using a flat file stored on the
    /// client machine and parsed on session connect which has a mapping from datasource/username to GUID, or
    /// some other method.
    /// </summary>
    public static class FormLockManager
    {
        /// <summary>
        /// Registers a lock for the specified GUID and document with the specified session.
        /// </summary>
        /// <param name="session">The session to associate the lock with.</param>
        /// <param name="lockID">The GUID.</param>
        /// <param name="documentID">The document ID.</param>
        /// <exception cref="InvalidOperationException">
        /// If a lock has already been specified with the specified GUID, and it is not the same document ID, an
        /// InvalidOperationException is thrown.
        /// </exception>
        public static void RegisterLock(Session session, string lockID, long documentID)
        {
            // All form locks for a session live in one CacheMap keyed by lock GUID, stored in the
            // session cache under FormLockKey.
            CacheMap formLocks = null;
            if (session.Cache.TryGetItem(CacheKey.FormLockKey, out formLocks))
            {
                long previousDocID;
                // Re-registering the same GUID for the same document is a no-op, so callers may
                // register repeatedly without error.
                if (formLocks.TryGetValue<long>(lockID, out previousDocID))
                {
                    // A GUID is bound to exactly one document for the life of the session;
                    // rebinding requires UnregisterLock first.
                    if (previousDocID != documentID)
                        throw new InvalidOperationException("A different document has already been locked with the specified guid.");
                }
                else
                    formLocks.Add(lockID, documentID);
            }
            else
            {
                // The map is created lazily on the first registration, so sessions that never lock
                // a form carry no entry.
                formLocks = new CacheMap();
                formLocks.Add(lockID, documentID);
                session.Cache.AddItem(CacheKey.FormLockKey, formLocks);
            }
        }

        /// <summary>
        /// Determines if a lock has been registered with the specified GUID, and if it has outs the registered document id.
        /// </summary>
        /// <param name="session">The session to check to see if it has registered the GUID.</param>
        /// <param name="lockID">The GUID.</param>
        /// <param name="documentID">If there is a registered GUID in the session, this is the document associated with it.</param>
        /// <returns>If there was a registered GUID, the documentID variable is set and true is returned, otherwise false is returned.</returns>
        public static bool TryGetRegisteredLock(Session session, string lockID, out long documentID)
        {
            // documentID is 0 whenever false is returned, including when the session has no lock
            // map at all.
            documentID = 0;
            CacheMap formLocks = null;
            // Short-circuit keeps formLocks from being read when the session cache has no map.
            return session.Cache.TryGetItem(CacheKey.FormLockKey, out formLocks) && formLocks.TryGetValue<long>(lockID, out documentID);
        }

        /// <summary>
        /// Unregisters the specified lock from the session.
        /// </summary>
        /// <param name="session">The session to unregister the lock from.</param>
        /// <param name="lockID">The GUID to unregister.</param>
        public static void UnregisterLock(Session session, string lockID)
        {
            CacheMap formLocks = null;
            // Unregistering an unknown GUID, or from a session with no map, does nothing and does
            // not throw.
            if (session.Cache.TryGetItem(CacheKey.FormLockKey, out formLocks))
                formLocks.Remove(lockID);
        }
    }
}
