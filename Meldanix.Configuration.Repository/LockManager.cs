using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Manages repository item locks.
    /// </summary>
    /// <remarks>
    /// This class is thread-safe.
    /// </remarks>
    public class LockManager : IDisposable
    {
        /// <summary>
        /// Event raised when an item is locked.
        /// </summary>
        public event EventHandler<Events.LockManagerEventArgs> ItemLocked;

        /// <summary>
        /// Event raised when an item is unlocked.
        /// </summary>
        public event EventHandler<Events.LockManagerEventArgs> ItemUnlocked;
        /// <summary>
        /// Set once in the constructor and used to subscribe to PreviewClosed, so this manager only
        /// ever tracks locks for the one repository it was created with.
        /// </summary>
        private readonly Repository _repository;
        private bool _isDisposed = false;


        /// <summary>
        /// Read write lock to make sure concurrent access to objects in the class does not get corrupt
        /// </summary>
        private ReaderWriterLockSlim _rwLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        /// <summary>
        /// Maps each item this session holds to how many times it has been locked. An entry with
        /// count 1 or more means the repository lock is held; when the count reaches 0 the entry is
        /// removed rather than kept at 0.
        /// </summary>
        private Dictionary<Items.Interfaces.ILockable, Int64> _repositoryItem2LockCount = new Dictionary<Items.Interfaces.ILockable, Int64>();

        /// <summary>
        /// These items will be unlocked when the repository is closed, but their
        /// lock counts will not be reduced to 0.
        /// </summary>
        private List<Items.Interfaces.ILockable> _doNotUnlockList = new List<Items.Interfaces.ILockable>();

        /// <summary>
        /// Subscribing here means every lock still held is released before the repository finishes
        /// closing, without the caller having to unlock each item.
        /// </summary>
        internal LockManager(Repository repository)
        {
            _repository = repository;
            _repository.PreviewClosed += Repository_PreviewClosed;
        }

        /// <summary>
        /// The collection of items currently locked.
        /// </summary>
        public IEnumerable<Items.Interfaces.ILockable> LockedItems
        {
            get
            {
                try
                {
                    _rwLock.EnterReadLock();
                    // Returns a snapshot array so callers can enumerate it without holding the
                    // read lock and without being affected by later changes to the dictionary.
                    return _repositoryItem2LockCount.Keys.ToArray();
                }
                finally
                {
                    _rwLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Attempt to lock an item. Lock attempts increase the lock counter on
        /// an item.
        /// </summary>
        /// <param name="item">The item to lock.</param>
        /// <param name="status">The status of any lock which may have been acquired.</param>
        /// <returns></returns>
        public bool TryLock(Items.Interfaces.ILockable item, out LockStatus status)
        {
            return TryLock(item, String.Empty, out status);
        }

        /// <summary>
        /// Attempt to lock an item by providing a password. Lock attempts increase the lock counter on
        /// an item.
        /// </summary>
        /// <param name="item">The item to lock.</param>
        /// <param name="password">The password to verify.</param>
        /// <param name="status">The status of any lock which may have been acquired.</param>
        /// <returns></returns>
        public bool TryLock(Items.Interfaces.ILockable item, String password, out LockStatus status)
        {
            // Public lock attempts always check the password, honour the cached count and take the
            // thread lock themselves.
            return TryLock(item, checkPassword: true, password: password, ignoreCachedInfo: false, applyThreadLock: true, status: out status);
        }

        /// <summary>
        /// Attempt to extend the lock on a specified item.
        /// </summary>
        /// <remarks>
        /// This method is intended to support session reconnection processes
        /// and should not be used to circumvent a user attempting to acquire
        /// locks until they are in possession of the originally acquired lock.
        /// </remarks>
        /// <param name="item">The item for which to acquire additional lock time.</param>
        /// <param name="status">The status of any lock which may have been acquired.</param>
        /// <returns></returns>
        public bool TryReacquireLock(Items.Interfaces.ILockable item, out LockStatus status)
        {
            // Ignoring cached info sends the request to the repository even when this session
            // already counts the item as locked. The local count is left unchanged, so reacquiring
            // never adds to the nesting depth.
            return TryLock(item, checkPassword: false, password: String.Empty, ignoreCachedInfo: true, applyThreadLock: true, status: out status);
        }

        /// <summary>
        /// Attempt to lock an item and mark it so the next disconnect (either Repository.Close()
        /// or an automatic disconnect from idle time out) will NOT unlock it.
        /// </summary>
        /// <param name="item">The item to lock.</param>
        /// <param name="status">The status of any lock which may have been acquired.</param>
        public bool TryLockWithNoUnlock(Items.Interfaces.ILockable item, out LockStatus status)
        {
            try
            {
                // The write lock is taken here so that the lock attempt and the list update happen
                // as one step. The inner TryLock is told not to take the thread lock, because
                // NoRecursion would throw if it tried to enter it again.
                _rwLock.EnterWriteLock();

                if (TryLock(item, checkPassword: true, password: String.Empty, ignoreCachedInfo: false, applyThreadLock: false, status: out status))
                {
                    // The check keeps the list free of duplicates, so a single Remove in
                    // Internal_Unlock is enough to clear the item.
                    if (_doNotUnlockList.Contains(item) == false)
                    {
                        _doNotUnlockList.Add(item);
                    }
                    return true;
                }
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
            return false;
        }

        /// <summary>
        /// Put the specified item in the list of locked items.  Should only be called
        /// by the "Repository class" for items that were locked when the "Repository"
        /// was opened.
        /// </summary>
        /// <param name="item">The item that was already locked when the "Repository" was opened.</param>
        public void Attach(Items.Interfaces.ILockable item)
        {
            // Attach never calls the repository. It only records a lock the server already holds,
            // starting the count at 1, and an item already tracked keeps its current count.
            bool itemLocked = false;
            try
            {
                _rwLock.EnterWriteLock();

                if (_repositoryItem2LockCount.ContainsKey(item) == false)
                {
                    _repositoryItem2LockCount.Add(item, 1);
                    itemLocked = true;
                }
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }

            // Events are raised only after the write lock is released, so handlers can call back
            // into this manager without causing a lock recursion exception.
            if (itemLocked == true)
            {
                OnItemLocked(item);
            }
        }

        /// <summary>
        /// Unlock an item that was locked by this process.
        /// </summary>
        /// <remarks>
        /// It is safe to call this method even if the lock counter on the item is &gt; 0.
        /// </remarks>
        /// <param name="item">The item to unlock.</param>
        public void Unlock(Items.Interfaces.ILockable item)
        {
            bool unlocked;
            try
            {
                _rwLock.EnterWriteLock();
                // Returns true only when the count drops to 0 and the item has been removed from
                // tracking. A nested unlock only decrements the count and raises no event.
                unlocked = Internal_Unlock(item);
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }

            if (unlocked == true)
            {
                OnItemUnlocked(item);

                if (item is Items.WFLifeCycle)
                {
                    ((Items.WFLifeCycle)item).OnLifeCycleCheckedInOrOut();
                }
            }
        }

        /// <summary>
        /// Strictly doesn't follow the naming convention ... named so it would appear towards the bottom of the intellisense
        /// to try to avoid developers mistakenly using this method instead of Unlock
        /// Unlock an item that was locked by this process.
        /// </summary>
        /// <remarks>
        /// It is safe to call this method even if the lock counter on the item is &gt; 0.
        /// </remarks>
        /// <param name="item">The item to unlock.</param>
        public bool Internal_Unlock(Items.Interfaces.ILockable item)
        {
            // Callers must already hold the write lock. This method does not take the thread lock
            // because it is also called from inside locked sections.
            if (item == null)
                return false;

            bool result = false;

            if (_repositoryItem2LockCount.TryGetValue(item, out Int64 lockCount))
            {
                // Example: three nested TryLock calls store a count of 3. The first two unlocks
                // store 2 and then 1, and only the third releases the lock on the repository.
                lockCount--;
                if (lockCount == 0)
                {
                    // Items marked by TryLockWithNoUnlock keep their repository lock but stop
                    // being tracked here. They are also taken off the no-unlock list, so the
                    // marking lasts for only one release.
                    if (!_doNotUnlockList.Contains(item))
                    {
                        item.Repository.Unlock(item);
                    }

                    _repositoryItem2LockCount.Remove(item);
                    _doNotUnlockList.Remove(item);
                    result = true;
                }
                else
                {
                    _repositoryItem2LockCount[item] = lockCount;
                }
            }

            return result;
        }

        /// <summary>
        ///  Try to unlock an item...ignoring all cached information!  Meaning just try to unlock the
        ///  item on the app server ... ignore any lock counts this Repository thinks
        ///  were currently associated with that item.
        /// </summary>
        public void AppServerUnlock(Items.Interfaces.ILockable item)
        {
            // Goes straight to the repository without touching the lock counts or raising any
            // event, so this manager's record of the item may no longer match the server
            // afterwards.
            item.Repository.Unlock(item);
        }

        /// <summary>
        /// Checks whether an item is locked by the existence of a non-zero lock count.
        /// </summary>
        /// <param name="item"></param>
        public bool IsLocked(Items.Interfaces.ILockable item)
        {
            try
            {
                _rwLock.EnterReadLock();
                // Presence of the key is enough to mean locked, because entries are removed
                // instead of being kept at 0.
                return _repositoryItem2LockCount.ContainsKey(item);
            }
            finally
            {
                _rwLock.ExitReadLock();
            }
        }

        #region private or protected methods and events

        /// <summary>
        /// Internal method called by Repository when it determines it had to drop the locks on some items.
        /// </summary>
        /// <param name="lockedIds"></param>
        internal void DropLocks(IEnumerable<ItemID> lockedIds)
        {
            HashSet<Items.Interfaces.ILockable> unlockedItems = new HashSet<Items.Interfaces.ILockable>();
            try
            {
                _rwLock.EnterWriteLock();

                // Matching is done by ID, not by object, so an item is dropped even if the caller
                // built a new ID instance. IDs with no tracked item are ignored.
                var lockedItemsToDrop = _repositoryItem2LockCount.Keys.Where(o => lockedIds.Contains(o.ID)).ToArray();

                foreach (Items.Interfaces.ILockable lockedItem in lockedItemsToDrop)
                {
                    //remove from our internal list...we'll assume the Repository has taken care of the rest
                    _repositoryItem2LockCount.Remove(lockedItem);
                    unlockedItems.Add(lockedItem);
                }
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }

            //fire events outside of lock
            foreach (var unlockedItem in unlockedItems)
            {
                OnItemUnlocked(unlockedItem);
            }
        }

        /// <summary>
        /// Close all open locks before the Repository is closed
        /// </summary>
        void Repository_PreviewClosed(object sender, EventArgs args)
        {
            HashSet<Items.Interfaces.ILockable> unlockedItems = new HashSet<Items.Interfaces.ILockable>();
            try
            {
                _rwLock.EnterWriteLock();

                // A copy of the keys is taken with ToList because Internal_Unlock removes entries
                // while the loop is running.
                foreach (var item in _repositoryItem2LockCount.Keys.ToList())
                {
                    try
                    {
                        // Each item is unlocked only once here. An item with a nested count above
                        // 1 is decremented but stays tracked, yet it is still added to the set
                        // below and gets an unlocked event.
                        Internal_Unlock(item);

                        //don't fire the event while in the lock...wait till we're out...
                        unlockedItems.Add(item);
                    }
                    catch (Exception ex)
                    {
                        // A failure on one item is logged and does not stop the others from being
                        // unlocked while the repository closes.
                        ConfigurationLog.Write("Failed to unlock item:\n", ex.ToString());
                    }
                }
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }

            foreach (var item in unlockedItems)
            {
                OnItemUnlocked(item);

                if (item is Items.WFLifeCycle)
                {
                    ((Items.WFLifeCycle)item).OnLifeCycleCheckedInOrOut();
                }
            }
        }

        /// <summary>
        /// Attempt to lock an item. Lock attempts increase the lock counter on
        /// an item. This method ensures the item was fetched identically to the
        /// local copy.
        /// </summary>
        /// <param name="item">The item to be locked.</param>
        /// <param name="checkPassword">True to check the password. False if not.</param>
        /// <param name="password">The password.</param>
        /// <param name="ignoreCachedInfo">Whether or not to ignore the cached lock information.</param>
        /// <param name="applyThreadLock">True to apply the read-write thread lock.</param>
        /// <param name="status">The lock status of this item.</param>
        /// <returns>True if the locked worked as intended.</returns>
        bool TryLock(Items.Interfaces.ILockable item, Boolean checkPassword, String password, Boolean ignoreCachedInfo, Boolean applyThreadLock, out LockStatus status)
        {
            bool itemLocked = false;
            try
            {
                if (applyThreadLock)
                {
                    // An upgradeable read lock lets this method check the cache and then write to
                    // it without another writer slipping in between. Only one thread can hold it
                    // at a time.
                    _rwLock.EnterUpgradeableReadLock();
                }

                // A cache hit only raises the nested count. No repository call is made and no
                // ItemLocked event is raised.
                if ((ignoreCachedInfo == false) && _repositoryItem2LockCount.TryGetValue(item, out Int64 lockCount))
                {
                    try
                    {
                        if (applyThreadLock)
                        {
                            _rwLock.EnterWriteLock();
                        }

                        _repositoryItem2LockCount[item] = ++lockCount;
                    }
                    finally
                    {
                        if (applyThreadLock)
                        {
                            _rwLock.ExitWriteLock();
                        }
                    }

                    // This status is created here and does not carry the user or time details that
                    // a repository call would fill in.
                    status = new LockStatus(item);
                    status.LockAcquired = true;
                }
                else
                {
                    // The repository call is made inside the upgradeable lock, so concurrent
                    // TryLock calls run one after another while it is waiting.
                    if (item.Repository.TryLock(item, checkPassword, password, out status))
                    {
                        // When cached info is ignored, a successful repository lock is not
                        // recorded in the dictionary and no ItemLocked event is raised.
                        if (ignoreCachedInfo == false)
                        {
                            try
                            {
                                if (applyThreadLock)
                                {
                                    _rwLock.EnterWriteLock();
                                }

                                _repositoryItem2LockCount.Add(item, 1);
                            }
                            finally
                            {
                                if (applyThreadLock)
                                {
                                    _rwLock.ExitWriteLock();
                                }
                            }
                            itemLocked = true;
                        }
                    }
                }
            }
            finally
            {
                if (applyThreadLock)
                {
                    _rwLock.ExitUpgradeableReadLock();
                }
            }

            if (itemLocked)
            {
                OnItemLocked(item);
                if (item is Items.WFLifeCycle)
                {
                    ((Items.WFLifeCycle)item).OnLifeCycleCheckedInOrOut();
                }
                else if (item is Items.Notification)
                {
                    ((Items.Notification)item).OnNotiCheckedInOrOut();
                }
            }

            // On every path the status has been set, either on a cache hit or by the repository
            // call.
            return status.LockAcquired;
        }

        /// <summary>
        /// Raises ItemLocked event
        /// </summary>
        /// <param name="item">Item that was locked</param>
        protected void OnItemLocked(Items.Interfaces.ILockable item)
        {
            if (ItemLocked != null)
            {
                ItemLocked(this, new Events.LockManagerEventArgs(item));
            }
        }

        /// <summary>
        /// Raises ItemUnlocked event
        /// </summary>
        /// <param name="item">Item that was unlocked</param>
        protected void OnItemUnlocked(Items.Interfaces.ILockable item)
        {
            if (ItemUnlocked != null)
            {
                ItemUnlocked(this, new Events.LockManagerEventArgs(item));
            }
        }

        #endregion private or protected methods and events

        #region IDisposeAble members

        /// <summary>
        /// Dispose the lock manager
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the lock manager
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                // Setting the flag first makes repeated Dispose calls do nothing. After disposal
                // the thread lock is null, so later calls will fail.
                _isDisposed = true;

                if (disposing)
                {
                    if (_rwLock != null)
                    {
                        _rwLock.Dispose();
                        _rwLock = null;
                    }
                }
            }
        }

        #endregion IDisposeAble members
    }
}
