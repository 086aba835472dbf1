using System;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement
{
    /// <summary>
    /// Per-session diskgroup lock over an in-process monitor per diskgroup plus a LockManager lock,
    /// recorded in the session cache.
    /// </summary>
    internal class DiskGroupLock : IDiskGroupLock
    {
        private Session _session;

        internal DiskGroupLock(Session session, LockManager lockManager)
        {
            _session = session;
            LockManager = lockManager;
        }

        internal LockManager LockManager { get; private set; }

        internal DiskGroupLockRef LockDiskgroup(Int64 diskgroupId)
        {
            // Re-entrant per session: a second request for the same diskgroup gets a handle that
            // will not unlock.
            Boolean alreadyLocked = HasLockInSession(diskgroupId);
            if (!alreadyLocked)
            {
                // Waits indefinitely, since bWaitForLock is true here.
                ObtainLockInDB( diskgroupId, true );
                AddLockToSession( diskgroupId );
            }

            return new DiskGroupLockRef(this, diskgroupId, alreadyLocked);
        }

        IDisposable IDiskGroupLock.LockDiskGroup(long diskGroupNum)
        {
            return LockDiskgroup(diskGroupNum);
        }

        internal void UnlockDiskgroup(Int64 diskgroupId)
        {
            if (HasLockInSession(diskgroupId))
            {
                ReleaseLockInDB(diskgroupId);
                RemoveLockFromSession(diskgroupId);
            }
        }

        /// <summary>
        /// One key list per data source name, shared across sessions so all threads lock the same
        /// key object.
        /// </summary>
        private static DiskgroupKeyList GetDiskgroupKeys(string dataSourceName)
        {
            return PersistentDataSourceObjects.GetObject(dataSourceName, dsn => new DiskgroupKeyList());
        }

        private static DiskgroupKey GetDiskgroupKey(String dataSourceName, Int64 diskgroupId)
        {
            DiskgroupKeyList diskgroupKeys = GetDiskgroupKeys(dataSourceName);

            DiskgroupKey diskKey = null;
            // The lookup and the add are done under one lock, which keeps two threads from
            // adding different keys for one id.
            lock (diskgroupKeys)
            {
                if (!diskgroupKeys.TryGetValue(diskgroupId, out diskKey))
                {
                    diskKey = new DiskgroupKey(diskgroupId, dataSourceName);
                    diskgroupKeys.Add(diskgroupId, diskKey);
                }
            }

            return diskKey;
        }

        /// <summary>
        /// Holds the key's monitor for the whole time the LockManager lock is held; ReleaseLockInDB
        /// exits it later, so both must run on the same thread.
        /// </summary>
        private void ObtainLockInDB(Int64 diskgroupId, Boolean bWaitForLock)
        {
            DiskgroupKey diskKey = GetDiskgroupKey( _session.DataSourceName, diskgroupId );
            Guard.VerifyArgumentNotNull(diskKey, "diskgroupKey");

            // get initial lock so that no one else on app server tries to lock the database while we are trying to
            diskKey.AcquireFirstLevelLock();

            try
            {
                int loopCount = 1;
                while (true)
                {
                    LockableItem actualItem = null;
                    if (LockManager.TryLock(new LockableItem( _session, diskKey ), out actualItem ) )
                    {
                        break;
                    }
                    else
                    {
                        // break down loop into segments to do things currently.  If we stay in a loop for too long, we 
                        // may cause problems for the servers.
                        if (loopCount <= 10)
                        {
                            // loop quickly in this section
                            //
                            int sleepTime = 100 - (loopCount * loopCount);
                            if (sleepTime < 0)
                            {
                                sleepTime = 0;
                            }

                            System.Threading.Thread.Sleep(sleepTime);
                        }
                        else if (bWaitForLock)
                        {
                            // we've waited 10 cycles already, wait longer.
                            // this goes on forever, it usually means someone didn't clean something up correctly.
                            loopCount = 0;
                        }
                        else
                        {
                            Audit.LogPlatterManagementItem.CriticalDiskGroupLockNotObtained diskGroupLockNotObtained = Audit.AuditEntry.NewEntry<Audit.LogPlatterManagementItem.CriticalDiskGroupLockNotObtained>( _session );
                            diskGroupLockNotObtained.DiskGroupID = diskgroupId;
                            diskGroupLockNotObtained.Save();

                            // The Diskgroup Lock was not obtained.  We need to throw a new PMException instead of a GenericException.
                            // we have not obtained the lock
                            throw new DiskGroupLockNotObtainedException( diskgroupId );
                        }

                        loopCount++;
                    }
                }
            }
            catch (Exception ex)
            {
                // The monitor is released only on failure; on success it stays held until
                // ReleaseLockInDB.
                diskKey.ReleaseFirstLevelLock();

                throw ex;
            }
        }


        /// <summary>
        /// Releases the LockManager lock and then exits the monitor taken in ObtainLockInDB when
        /// this thread holds it.
        /// </summary>
        private void ReleaseLockInDB(Int64 diskgroupId)
        {
            DiskgroupKey diskKey = GetDiskgroupKey( _session.DataSourceName, diskgroupId );
            Guard.VerifyArgumentNotNull(diskKey, "diskgroupKey");

            try
            {
                LockManager.Unlock(new LockableItem(_session, diskKey));
            }
            finally
            {
                diskKey.ReleaseFirstLevelLock();
            }
        }

        public Boolean HasLockInSession(Int64 diskgroupId)
        {
            // The collection is created in the session cache on first use, so this never sees a
            // missing collection.
            return DiskGroupLocks.GetLockCollection(_session).ContainsKey(diskgroupId);
        }

        private void AddLockToSession(Int64 diskgroupId)
        {
            DiskGroupLocks dbLocks = DiskGroupLocks.GetLockCollection(_session);
            if (!dbLocks.ContainsKey(diskgroupId))
            {
                dbLocks.Add(diskgroupId, this);
            }
        }

        private void RemoveLockFromSession(Int64 diskgroupId)
        {
            DiskGroupLocks dbLocks = DiskGroupLocks.GetLockCollection(_session);
            if (dbLocks.ContainsKey(diskgroupId))
            {
                dbLocks.Remove(diskgroupId);
            }
        }

        /// <summary>
        /// Acts as both the LockManager key and the monitor object for one diskgroup.
        /// </summary>
        internal class DiskgroupKey : GenericLockKey
        {
            internal DiskgroupKey(Int64 diskgroupnum, string dataSourceName) : base( diskgroupnum, LockType.DiskGroup )
            {
            }

            internal void AcquireFirstLevelLock()
            {
                System.Threading.Monitor.Enter(this);
            }

            internal void ReleaseFirstLevelLock()
            {
                if (System.Threading.Monitor.IsEntered(this))
                    System.Threading.Monitor.Exit(this);
            }
        }

        internal class DiskgroupKeyList : SortedList<Int64, DiskgroupKey>
        {
            public DiskgroupKeyList()
            {
            }
        }

        /// <summary>
        /// Session-cached map of diskgroups this session holds; disposing it releases every held
        /// lock.
        /// </summary>
        internal class DiskGroupLocks : Dictionary<Int64, DiskGroupLock>, IDisposable
        {
            private bool _isDisposed;

            ~DiskGroupLocks()
            {
                Dispose(false);
            }

            internal static DiskGroupLocks GetLockCollection(Session session)
            {
                object dbLocksRetrieved = null;
                // TryAddItem either adds a new collection or returns the one already cached under
                // this key.
                session.Cache.TryAddItem<Object>(CacheKey.DiskGroupLocks, new Func<Object>(() => new DiskGroupLocks()), out dbLocksRetrieved);
                if (dbLocksRetrieved == null)
                {
                    throw new PlatterManagementException("Unable to obtain disk group lock collection on session");
                }

                return dbLocksRetrieved as DiskGroupLocks;
            }

            public void Dispose()
            {
                // Dispose(true) is called when the user manually disposes
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool isDisposing)
            {
                if (!_isDisposed)
                {
                    // release the database locks.  This is the safest at this object level (when the session is exited)
                    foreach (KeyValuePair<Int64, DiskGroupLock> kvp in this)
                    {
                        kvp.Value.ReleaseLockInDB(kvp.Key);
                    }

                    Clear();
                    _isDisposed = true;
                }
            }
        }
    }
}
