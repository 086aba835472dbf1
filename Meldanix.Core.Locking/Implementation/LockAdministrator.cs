/*
 * Session-bound ILockAdministrator that forwards lock listing and removal to LockedObject's static
 * methods, passing the session it was built with.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Locking.Implementation
{
    internal class LockAdministrator : ILockAdministrator
    {
        private readonly Session _session;

        internal LockAdministrator(Session session)
        {
            _session = session;
        }

        public LockedObjectList GetAllLockedObjects()
        {
            return LockedObject.GetAllLocks(_session);
        }

        public LockedObjectList GetAllLockedObjectsForCurrentUser()
        {
            var lockobjectlist = LockedObject.GetAllLocks(_session);
            // Fetches every lock and then filters in memory, dropping those whose UserId differs
            // from the session user's ID.
            lockobjectlist.RemoveAll(l => l.UserId != _session.User.ID);
            return lockobjectlist;
        }

        public LockedObjectList GetAbandonedLocksForUser()
        {
            return LockedObject.GetMyAbandonedLocks(_session);
        }

        public void RemoveSelectedLock(LockedObject lockedObject)
        {
            LockedObject.RemoveLock(_session, lockedObject);
        }

        public void RemoveSelectedLock(long objectId, LockType lockType)
        {
            LockedObject.RemoveLock(_session, objectId, lockType);
        }

        public void RemoveSelectedWorkflowLock(LockQueryResult lockQueryResult)
        {
            // A null result does nothing. The lock list is fetched once before the loop, so locks
            // removed in earlier iterations remain in it.
            if (lockQueryResult != null)
            {
                LockedObjectList lockObjects = LockedObject.GetAllLocks(_session);
                long currentUserID = _session.User.ID;
                foreach (LockQueryResultItem lockItem in lockQueryResult.Items)
                {
                    // Removes at most one lock per item: the first lock owned by the current user
                    // whose ItemId matches and whose lock-type name, localized for this session,
                    // equals the item's LockType string. Items with no match are skipped.
                    LockedObject itemToRemove = lockObjects.Find(obj =>
                        obj.UserId == currentUserID && obj.ItemId == lockItem.ItemID &&
                        obj.GetLocalizedNameForLockType(_session) == lockItem.LockType);
                    if (itemToRemove != null)
                        LockedObject.RemoveLock(_session, itemToRemove);
                }
            }
        }
    }
}
