/*
 * Coordinates database record locks for a session's data source. Every public operation reads the
 * configured LockMethodType from SystemProperties, builds a fresh LockMethod for it and delegates,
 * so no strategy object is kept between calls. LockMethodUniqueIndex inserts first and reads the
 * existing row only when the insert fails. LockMethodOnBaseMutex first takes a database mutex,
 * polls the lock state and only then inserts through the shared LockMethod helpers. Multiple-lock
 * requests run inside one transaction that commits only when every item was locked. Disposable
 * handles release a lock or the mutex at the end of a using block.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.Exceptions;
using Meldanix.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core {
    public sealed class LockManager {
        /// <summary>
        /// Opened by GetDatabaseMutex and committed by ReleaseDatabaseMutex; as a single field it
        /// holds the transaction of only one database mutex per LockManager at a time.
        /// </summary>
        private Meldanix.Data.Legacy.ITransaction _transaction;

        /// <summary>
        /// Only the Session constructor fills this; the LockContext constructor leaves it null.
        /// </summary>
        private readonly Session _session;

        /// <summary>
        /// Create a lockable item with this lock manager.
        /// </summary>
        /// <param name="lockType"></param>
        /// <returns></returns>
        public LockableItem CreateLockableItem(LockType lockType) {
            // The item wraps a GenericLockable, so it carries key ID 0 and the data source's clock
            // time at the moment it was created.
            return new LockableItem(this.Context,
                new GenericLockable(this.Context.DataSourceName, lockType));
        }

        /// <summary>
        /// Minimal ILockable whose key ID is always 0, so two items of the same LockType built this
        /// way refer to the same key.
        /// </summary>
        private class GenericLockable : ILockable {
            internal GenericLockable(string dataSourceName, LockType lockType) {
                this.LockKeyID = 0;
                this.LockType = lockType;
                this.LockTime = DataSource.GetDataSourceTime(dataSourceName);
            }

            public long LockKeyID { get; private set; }

            public LockType LockType { get; private set; }

            public DateTime LockTime { get; private set; }
        }

        /// <summary>
        /// Returned by TryObtainLock and ObtainLock for a using block; disposing it releases the
        /// lock through the owning LockManager at most once.
        /// </summary>
        private sealed class LockKeyHandle : IDisposable {
            private LockManager _lm;
            private LockableItem _lockedItem;

            private bool _isDisposed;

            internal LockKeyHandle(LockManager lm, LockableItem lockedItem) {
                _lm = lm;
                _lockedItem = lockedItem;
            }

            public void Dispose() {
                if (!_isDisposed) {
                    if ((_lm != null) && (_lockedItem != null)) {
                        // Only a lock that was inserted (LockSuccess) or re-acquired
                        // (ReAcquireSuccess) is released; an item with InsertSuccess,
                        // AlreadyLocked or any other status is left as it is.
                        if (_lockedItem.LockStatus == LockStatus.LockSuccess
                            || _lockedItem.LockStatus == LockStatus.ReAcquireSuccess) {
                            _lm.Unlock(_lockedItem);
                        }
                    }
                    // Set even when nothing was unlocked, so a second Dispose does nothing.
                    _isDisposed = true;
                }
            }
        }

        /// <summary>
        /// Base class for the locking methods: unique index and database mutex.
        /// </summary>
        private abstract class LockMethod {
            /// <summary>
            /// Upper bound for the polling loops: because callers decrement before shouldLoop
            /// checks the count, a normal lock runs at most nine passes, while
            /// lockItemOrGetLockState runs up to ten.
            /// </summary>
            protected const int MAX_ATTEMPTS = 10;

            // SqlServer specific constants
            private const int MSSQL_UNIQUE_CONSTRAINT = 2627;

            private const int MSSQL_UNIQUE_IDX = 2601;
            private const int ORACLE_UNIQUE_CONSTRAINT = 1;
            private LockManager _lockManager;

            internal LockMethod(LockManager lockManager) {
                _lockManager = lockManager;
            }

            /// <summary>
            /// Returns the correct LockManager.LockMethod type based on configurations.
            /// </summary>
            internal static LockManager.LockMethod GetLockMethod(LockManager lockManager, LockMethodType methodType) {
                // Only UniqueIndex and OnBaseMutex produce a strategy; any other LockMethodType
                // value returns null.
                LockManager.LockMethod retVal = null;

                switch (methodType) {
                    case LockMethodType.UniqueIndex:
                        retVal = new LockManager.LockMethodUniqueIndex(lockManager);
                        break;
                    
                    case LockMethodType.OnBaseMutex:
                        retVal = new LockManager.LockMethodOnBaseMutex(lockManager);
                        break;
                }

                return retVal;
            }

            protected LockManager LockManager {
                get {
                    return _lockManager;
                }
            }

            /// <summary>
            /// Spreads maxLockTime milliseconds over maxAttempts passes: 25 over 10 attempts gives
            /// 2, while 5 over 10 gives 0 and is raised to 1. A maxLockTime of 0 or less, which
            /// every public LockManager call passes, keeps the 5 ms default. An attempt count of 0
            /// is treated as 1, so the division never divides by zero.
            /// </summary>
            protected int calculateSleepTime(int maxLockTime, int maxAttempts) {
                int sleepTime = 5;

                if (maxAttempts == 0) {
                    maxAttempts = 1;
                }

                if (maxLockTime > 0) {
                    sleepTime = maxLockTime/maxAttempts;
                    if (sleepTime < 1) {
                        sleepTime = 1;
                    }
                }

                return sleepTime;
            }

            /// <summary>
            /// Every other lock type keeps the passed count. With 1 attempt the calling loop runs
            /// exactly once, because the count drops to 0 before shouldLoop checks it.
            /// </summary>
            protected int calculateMaxAttempts(LockableItem lockItem, int maxAttempts) {
                // We hard code attempts to 1 when we make multiple lock attempts
                // like for Doc Rename or Folder add that might require several locks to be made
                // When we run into any error we need to undo which is best done by restarting
                // the transaction and calling lock attempting the locks with everything rolled back
                if ((lockItem.LockType == LockType.DocRename) || (lockItem.LockType == LockType.FolderAdd) ||
                    (lockItem.LockType == LockType.BatchIndex) || (lockItem.LockType == LockType.BatchDelete) ||
                    (lockItem.LockType == LockType.Doc_API)) {
                    return 1;
                }

                return maxAttempts;
            }

            /// <summary>
            /// Callers pass the count already decremented for the current pass, so a sleep happens
            /// only when another pass will follow. A sleepTime of 0 turns off sleeping but not
            /// looping.
            /// </summary>
            protected bool shouldSleep(
                    long sleepTime, 
                    long maxRetryAttempts,
                    bool reacquireLock,
                    LockableItem requestedLock,
                    LockableItem currentLock) {
                
                return (sleepTime > 0) 
                    && shouldLoop(maxRetryAttempts, reacquireLock, requestedLock, currentLock);
            }

            /// <summary>
            /// Keeps polling only while more than one attempt remains and the reported lock is held
            /// with a status other than LockSuccess or InsertSuccess. A null currentLock or an
            /// allowed reacquire ends the loop at once. Starting from 10, the decremented values 9
            /// down to 2 continue and 1 stops.
            /// </summary>
            protected bool shouldLoop(
                    long maxRetryAttempts,
                    bool reacquireLock,
                    LockableItem requestedLock,
                    LockableItem currentLock) {

                if (shouldAttemptToReacquireExistingLock(reacquireLock, requestedLock, currentLock)) {
                    return false;
                }

                if (maxRetryAttempts > 1
                    && currentLock != null
                    && currentLock.LockStatus != LockStatus.LockSuccess
                    && currentLock.LockStatus != LockStatus.InsertSuccess) {
                        return true;
                }
                return false;
            }

            /// <summary>
            /// True when no lock was reported or the stored status is InsertSuccess; these are the
            /// cases in which the mutex strategy goes on to insert its own row.
            /// </summary>
            protected bool shouldAttemptToAcquireLock(LockableItem currentLock) {
                return currentLock == null 
                    || currentLock.LockStatus == LockStatus.InsertSuccess;
            }

            /// <summary>
            /// A reacquire is allowed only when it was requested and the AlreadyLocked row matches
            /// the request on user, workstation, lock type and key ID. A lock held by the same user
            /// from another workstation does not qualify.
            /// </summary>
            protected bool shouldAttemptToReacquireExistingLock(bool reacquireLock,
                LockableItem requestedLock,
                LockableItem currentLock) {

                return reacquireLock 
                    && currentLock != null 
                    && currentLock.LockStatus == LockStatus.AlreadyLocked 
                    && requestedLock.UserID == currentLock.UserID
                    && requestedLock.WorkstationID == currentLock.WorkstationID
                    && requestedLock.LockType == currentLock.LockType
                    && requestedLock.KeyID == currentLock.KeyID;
            }

            /// <summary>
            /// Reads the stored row for lockItem. currentLock is whatever the data access hands
            /// back, and Empty is returned when GetLockableItem reports false.
            /// </summary>
            protected LockStatus lockSingle(LockableItem lockItem
                , LockableItemDataAccess da, out LockableItem currentLock) {
                if (da.GetLockableItem(lockItem, out currentLock)) {
                    return currentLock.LockStatus;
                }
                return LockStatus.Empty;
            }

            /// <summary>
            /// Inserts the lock row directly and retries while another holder is reported. Only a
            /// unique-constraint DatabaseException counts as already locked; any other database
            /// error is rethrown. After the first conflict the existing row is read once, and its
            /// status drives shouldLoop for the remaining passes without being read again.
            /// </summary>
            protected bool attemptSingleLock(
                    LockMethodType lockType, 
                    LockableItem requestedLock,
                    bool reacquireLock,
                    int maxLockTime, 
                    int maxAttempts, 
                    out LockableItem currentLock) {
                
                int currentMaxAttempts = calculateMaxAttempts(requestedLock, maxAttempts);
                // The sleep length comes from the unreduced maxAttempts even when
                // calculateMaxAttempts lowered the count to 1; with one attempt no sleep happens
                // anyway.
                int sleepTime = calculateSleepTime(maxLockTime, maxAttempts);
                bool success = false;
                currentLock = null;

                LockableItemDataAccess da
                    = new LockableItemDataAccess(this.LockManager.Context);

                bool attemptedToGetLockInfoAfterInsertFailed = false;
                do {
                    try {
                        // Restamped on every pass, so a successful insert records the database
                        // time of that pass rather than of the first try.
                        requestedLock.LockTime
                            = DataSource.GetDataSourceTime(this.LockManager.Context.DataSourceName);
                        da.InsertLockableItem(requestedLock);
                        currentLock = requestedLock;
                        // The requested item itself becomes the result, so the caller's own object
                        // now carries LockSuccess.
                        currentLock.LockStatus = LockStatus.LockSuccess;
                        success = true;
                    }
                    catch (DatabaseException e) {
                        if (!e.ContainsNativeErrorCode(DatabaseExceptionCode.UniqueConstraintViolation)) {
                            throw;
                        }

                        if (!attemptedToGetLockInfoAfterInsertFailed) {
                            LockStatus lockState = LockStatus.Empty;
                            try {
                                // A read failure is logged and not rethrown. If currentLock is
                                // null afterwards, shouldLoop ends the loop with success still
                                // false.
                                lockState = lockSingle(requestedLock, da, out currentLock);
                            }
                            catch (Exception ex) {
                                ErrorViewerWriter.Write(ex);
                            }

                            if (currentLock != null) {
                                // InsertSuccess on the stored row counts as success even though
                                // this pass's insert failed.
                                if(LockStatus.InsertSuccess == lockState) {
                                    success = true;
                                }

                                attemptedToGetLockInfoAfterInsertFailed = true;
                            }
                        }
                    }
                    // The count is decremented before the checks, so shouldSleep and shouldLoop
                    // see the attempts that remain after this pass.
                    if (this.shouldSleep(sleepTime, --currentMaxAttempts, reacquireLock, requestedLock, currentLock)) {
                        Thread.Sleep(sleepTime);
                    }
                } while (this.shouldLoop(currentMaxAttempts, reacquireLock, requestedLock, currentLock));

                // This runs after the loop because shouldLoop exits as soon as the reacquire
                // conditions hold; the existing row is then updated and the call counts as
                // success.
                if (attemptToReacquireLockIfRequested(da, reacquireLock, requestedLock, currentLock)) {
                    success = true;
                }

                return success;
            }

            /// <summary>
            /// Updates the matching stored row through UpdateInTransaction and marks the returned
            /// item ReAcquireSuccess, a status LockKeyHandle also releases on Dispose.
            /// </summary>
            private bool attemptToReacquireLockIfRequested(LockableItemDataAccess da, 
                bool reacquireLock, 
                LockableItem requestedLock, 
                LockableItem currentLock) {

                if (this.shouldAttemptToReacquireExistingLock(reacquireLock, requestedLock, currentLock)) {
                    LockableItemDataAccess.UpdateInTransaction(da, currentLock);
                    currentLock.LockStatus = LockStatus.ReAcquireSuccess;
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Inserts each requested lock inside one transaction, with the retry rules of
            /// attemptSingleLock, but every exception counts as a conflict and reacquire is never
            /// tried. currentLocks collects rows found with InsertSuccess and, on failure, the row
            /// that blocked; locks inserted here are not added. The first failing item stops the
            /// loop and the whole transaction is rolled back, so no partial set stays locked. An
            /// empty request list returns false.
            /// </summary>
            protected bool attemptMultipleLock(
                LockMethodType lockType,
                LockableItemList requestedLocks, 
                int maxLockTime,
                int maxAttempts, 
                out LockableItemList currentLocks) {

                int sleepTime = calculateSleepTime(maxLockTime, maxAttempts);
                bool succeeded = false;
                currentLocks = new LockableItemList();
                LockableItemDataAccess da = new LockableItemDataAccess(this.LockManager.Context);

                // The inserts go through InsertInTransaction on the same da that opened this
                // scope, so the Commit or Rollback below covers all of them together.
                using (TransactionScope scope = da.BeginTransaction()) {
                    foreach (LockableItem requestedLock in requestedLocks) {
                        int currentMaxAttempts = calculateMaxAttempts(requestedLock, maxAttempts);

                        // Reset for each item, so after the loop succeeded reflects only the last
                        // item handled, which is the failing one when the loop broke early.
                        succeeded = false;
                        bool attemptedToGetLockInfoAfterInsertFailed = false;
                        LockableItem tempLockItem = null;
                        do {
                            try {
                                requestedLock.LockTime
                                    = DataSource.GetDataSourceTime(this.LockManager.Context.DataSourceName);
                                LockableItemDataAccess.InsertInTransaction(da, requestedLock);
                                tempLockItem = requestedLock;
                                tempLockItem.LockStatus = LockStatus.LockSuccess;
                                succeeded = true;
                            }
                            catch {
                                // Unlike attemptSingleLock, which rethrows errors other than
                                // unique-constraint violations, any exception here is treated as a
                                // conflict.
                                if (!attemptedToGetLockInfoAfterInsertFailed) {
                                    LockStatus lockState = LockStatus.Empty;
                                    try {
                                        lockState = lockSingle(requestedLock, da, out tempLockItem);
                                    }
                                    catch (Exception ex) {
                                        ErrorViewerWriter.Write(ex, false);
                                    }

                                    if (tempLockItem != null) {
                                        if (LockStatus.InsertSuccess == lockState) {
                                            succeeded = true;
                                            currentLocks.Add(tempLockItem);
                                        }
                                        attemptedToGetLockInfoAfterInsertFailed = true;
                                    }
                                }
                            }

                            // Reacquire is passed as false, so a row held by the same user and
                            // workstation still blocks the batch.
                            if (this.shouldSleep(sleepTime, --currentMaxAttempts, false, requestedLock, tempLockItem)) {
                                Thread.Sleep(sleepTime);
                            }
                        } while (this.shouldLoop(currentMaxAttempts, false, requestedLock, tempLockItem));

                        // if not succeeded we did not get insert and lock is within our loc
                        // if succeeded and already locked by us then add our record to list
                        if (!succeeded) {
                            if (tempLockItem != null) {
                                currentLocks.Add(tempLockItem);
                            }

                            // One failed item aborts the batch; the items after it are not
                            // attempted.
                            break;
                        }
                    }

                    // Commits only when the final item, and so every item before it, succeeded.
                    if (succeeded) {
                        scope.Commit();
                    }
                    else {
                        scope.Rollback();
                    }
                }

                return succeeded;
            }

            /// <summary>
            /// Locks the item and returns the current lock.
            /// </summary>
            /// <param name="lockItem"></param>
            /// <param name="maxLockTime"></param>
            /// <returns></returns>
            internal abstract LockableItem Lock(LockableItem lockItem, int maxLockTime);

            /// <summary>
            /// Returns true if the lock was successful, otherwise false.
            /// </summary>
            /// <param name="lockItem"></param>
            /// <param name="currentLock"></param>
            /// <returns></returns>
            internal abstract bool TryLock(LockableItem lockItem, bool reacquireLock, int maxLockTime, out LockableItem currentLock);

            /// <summary>
            /// Both strategies implement this as TryUnlock with its result dropped.
            /// </summary>
            internal abstract void Unlock(LockableItem lockItem);

            internal abstract bool TryUnlock(LockableItem lockItem);

            internal abstract bool TryForceUnlock(LockableItem lockItem, long itemID);

            internal abstract bool RemoveDeadlock(LockableItem lockItem);

            internal abstract void LockMultiple(LockableItemList lockKeys, int maxLockTime);

            internal abstract bool TryLockMultiple(LockableItemList lockKey, int maxLockTime, out LockableItemList currentLock);

            internal abstract void UnlockMultiple(LockableItemList lockKeys);
        }

        /// <summary>
        /// Holds the database mutex for the whole attempt, polls the lock table with IsLocked and
        /// inserts only once no other holder is reported.
        /// </summary>
        private class LockMethodOnBaseMutex : LockManager.LockMethod {
            internal LockMethodOnBaseMutex(LockManager lockManager)
                : base(lockManager) {
            }

            internal override bool TryLock(LockableItem requestedLock, 
                bool reacquireLock,
                int maxLockTime, 
                out LockableItem currentLock) {

                currentLock = null;
                // The mutex is released when this using block ends, also when attemptSingleLock
                // throws, so the insert below runs while the mutex is still held.
                using (this.LockManager.ObtainDatabaseMutex()) {
                    // Always starts from MAX_ATTEMPTS; maxLockTime only changes the length of the
                    // sleep.
                    int currentMaxAttempts = calculateMaxAttempts(requestedLock, MAX_ATTEMPTS);
                    int sleepTime = calculateSleepTime(maxLockTime, MAX_ATTEMPTS);
                    
                    do {
                        // The bool result is ignored; only the row returned in currentLock drives
                        // the loop.
                        this.LockManager.IsLocked(requestedLock, out currentLock);
                        if (shouldSleep(sleepTime, --currentMaxAttempts, reacquireLock, requestedLock, currentLock)) {
                            System.Threading.Thread.Sleep(sleepTime);
                        }
                    } while (shouldLoop(currentMaxAttempts, reacquireLock, requestedLock, currentLock));

                    // Failed attempt, nobody locked it and we didn't get the lock
                    if (shouldAttemptToAcquireLock(currentLock) 
                        || shouldAttemptToReacquireExistingLock(reacquireLock, requestedLock, currentLock)) {
                        // An insert is tried when nothing is held, the stored status is
                        // InsertSuccess, or this request may reacquire its own AlreadyLocked row;
                        // attemptSingleLock then runs its own retry loop.
                        return attemptSingleLock(LockMethodType.OnBaseMutex, 
                            requestedLock, reacquireLock, maxLockTime, MAX_ATTEMPTS, out currentLock);
                    }

                    // Another holder remained after polling, and currentLock describes it.
                    return false;
                }                
            }

            /// <summary>
            /// Turns a failed TryLock into an exception that names the holder:
            /// LockedBySameUserException when the holder's user ID equals the context user,
            /// otherwise LockedByAnotherUserException. Before that, both currentLock and the
            /// holder's cached user info go through Guard.VerifyArgumentNotNull. On success the
            /// locked item is returned.
            /// </summary>
            internal override LockableItem Lock(LockableItem requestedLock, int maxLockTime) {
                LockableItem currentLock = null;
                if (!TryLock(requestedLock, false, maxLockTime, out currentLock)) {
                    Guard.VerifyArgumentNotNull(currentLock, "currentLock");
                    var ui = CachedUserInfoProvider.GetCachedUserInfo(this.LockManager.Context.DataSourceName)
                        .Find(currentLock.UserID);
                    Guard.VerifyArgumentNotNull(ui, "ui");
                    string message = String.Format(
                        "The item is already locked. Item Lock Status: {0}.",
                        currentLock.LockStatus);

                    if (this.LockManager.Context.UserID == ui.ID) {
                        throw new LockedBySameUserException(message, ui);
                    }

                    throw new LockedByAnotherUserException(message, ui);
                }

                return currentLock;
            }

            internal override void Unlock(LockableItem requestedLock) {
                this.TryUnlock(requestedLock);
            }

            internal override bool TryUnlock(LockableItem lockItem) {
                var da = new LockableItemDataAccess(this.LockManager.Context);
                return da.DeleteLockableItem(lockItem);
            }

            internal override bool TryForceUnlock(LockableItem lockItem, long itemID) {
                var da = new LockableItemDataAccess(this.LockManager.Context);
                return da.ForceDeleteLockableItemForCurrentUserSession(lockItem, itemID);
            }

            internal override bool RemoveDeadlock(LockableItem lockItem) {
                var da = new LockableItemDataAccess(this.LockManager.Context);
                return da.ForceDeleteLockableItem(lockItem);
            }

            /// <summary>
            /// Under the mutex, polls each requested item in order and collects the rows IsLocked
            /// could read, stopping at the first item held with a status other than InsertSuccess.
            /// The decision to insert looks only at currentLock from the last item polled. If it is
            /// free, attemptMultipleLock runs and replaces currentLocks with its own list;
            /// otherwise false comes back with the polled rows, the blocker last when its query
            /// succeeded.
            /// </summary>
            internal override bool TryLockMultiple(
                LockableItemList requestedLocks, 
                int maxLockTime, 
                out LockableItemList currentLocks) {
                
                currentLocks = new LockableItemList();

                // Obtain mutex
                using (this.LockManager.ObtainDatabaseMutex()) {
                    bool successfulQuery = true;
                    LockableItem currentLock = null;
                    foreach (LockableItem requestedLock in requestedLocks) {
                        int currentMaxAttempts = calculateMaxAttempts(requestedLock, MAX_ATTEMPTS);
                        int sleepTime = calculateSleepTime(maxLockTime, MAX_ATTEMPTS);

                        do {
                            // successfulQuery from the final pass decides whether this item's row
                            // is added to currentLocks.
                            successfulQuery = this.LockManager.IsLocked(requestedLock, out currentLock);
                            if (shouldSleep(sleepTime, --currentMaxAttempts, false, requestedLock, currentLock)) {
                                System.Threading.Thread.Sleep(sleepTime);
                            }
                        } while (shouldLoop(currentMaxAttempts, false, requestedLock, currentLock));

                        if (successfulQuery) {
                            currentLocks.Add(currentLock);
                        }

                        // This is a failed attempt
                        if (currentLock != null && currentLock.LockStatus != LockStatus.InsertSuccess) {
                            break;
                        }
                    }

                    // Failed attempt
                    if (shouldAttemptToAcquireLock(currentLock)) {
                        // With an empty request list currentLock is still null, so this path runs
                        // and attemptMultipleLock returns false.
                        return attemptMultipleLock(LockMethodType.OnBaseMutex, 
                            requestedLocks, maxLockTime, MAX_ATTEMPTS, out currentLocks);
                    }

                    return false;
                }
            }

            /// <summary>
            /// Throws LockedByAnotherUserException whenever TryLockMultiple fails, passing the user
            /// of the first entry in currentLocks, or null user info when the list is empty. A lock
            /// held by the same user is reported with this same exception.
            /// </summary>
            internal override void LockMultiple(LockableItemList requestedLocks, int maxLockTime) {
                // Failed attempt
                LockableItemList currentLocks = null;
                if (!this.TryLockMultiple(requestedLocks, maxLockTime, out currentLocks)) {
                    UserInfo ui = null;
                    if (currentLocks.Count > 0) {
                        ui = CachedUserInfoProvider.GetCachedUserInfo(this.LockManager.Context.DataSourceName)
                            .Find(currentLocks[0].UserID);
                    }
                    throw new LockedByAnotherUserException("Item is locked by another user.", ui);
                }
            }

            /// <summary>
            /// Deletes every item in one transaction; Commit is reached only if no
            /// DeleteInTransaction call throws.
            /// </summary>
            internal override void UnlockMultiple(LockableItemList lockItems) {
                LockableItemDataAccess da = new LockableItemDataAccess(this.LockManager.Context);
                using (TransactionScope scope = da.BeginTransaction()) {
                    foreach (LockableItem lockedItem in lockItems) {
                        LockableItemDataAccess.DeleteInTransaction(da, lockedItem);
                    }
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Detects an existing lock through the insert itself: it inserts first and reads the
        /// stored row only when the insert fails, without any database mutex. maxLockTime is not
        /// used by this strategy.
        /// </summary>
        private class LockMethodUniqueIndex : LockMethod {
            internal LockMethodUniqueIndex(LockManager lockManager)
                : base(lockManager) {
            }

            /// <summary>
            /// Lock the requested item or get the state of the lock that is already present.
            /// </summary>
            /// <param name="requestedLock"></param>
            /// <returns></returns>
            private bool lockItemOrGetLockState(LockableItemDataAccess da,
                LockableItem requestedLock, bool reacquireLock, out LockableItem currentLock) {
                // Having a short sleep time to make sure locking doesn't appear sluggish for clients
                int sleepTime = 50;

                // A null da gives the single-lock path its own data access, while
                // attemptMultipleLockOrException passes the da of its transaction so each insert
                // joins that transaction.
                if (da == null) {
                    da = new LockableItemDataAccess(this.LockManager.Context);
                }

                currentLock = null;
                // Up to ten passes: passes 0 to 2 retry at once and passes 3 to 9 first sleep 50
                // ms, which adds at most 350 ms.
                for (int i = 0; i < MAX_ATTEMPTS; i++) {
                    if (i > 2) {
                        Thread.Sleep(sleepTime);
                    }

                    requestedLock.LockTime 
                        = DataSource.GetDataSourceTime(this.LockManager.Context.DataSourceName);

                    try {
                        LockableItemDataAccess.InsertInTransaction(da, requestedLock);
                        currentLock = requestedLock;
                        currentLock.LockStatus = LockStatus.LockSuccess;
                        return true;
                    }
                    catch {
                        // Anything goes wrong on insert we need to search for the lock
                    }

                    // Any insert failure, not just a duplicate key, falls through to reading the
                    // stored row.
                    LockStatus lockStatus = LockStatus.Empty;
                    try {
                        lockStatus = this.lockSingle(requestedLock, da, out currentLock);
                    }
                    catch (Exception ex) {
                        ErrorViewerWriter.Write(ex);
                    }

                    // A null currentLock means nothing was read, so the next pass tries the insert
                    // again.
                    if (currentLock != null) {
                        // InsertSuccess on the stored row counts as success and returns that row,
                        // not the requested item.
                        if (lockStatus == LockStatus.InsertSuccess) {
                            return true;
                        }

                        // A matching reacquire updates the stored row. If the update returns false
                        // or throws, the next pass starts over with a fresh insert.
                        if (shouldAttemptToReacquireExistingLock(reacquireLock, requestedLock, currentLock)) {
                            try {
                                if (LockableItemDataAccess.UpdateInTransaction(da, currentLock)) {
                                    currentLock.LockStatus = LockStatus.ReAcquireSuccess;
                                    return true;
                                }
                            }
                            catch {
                            }
                        }
                        else {
                            // Held by a holder that may not be reacquired: fail at once, without
                            // sleeping or retrying.
                            return false;
                        }
                    }
                }

                // Reached only when ten passes neither inserted nor got a decisive answer, for
                // example when every read failed or every reacquire update failed.
                throw new LockStateQueryException("Unable to query the state of the lock.");
            }

            /// <summary>
            /// Locks each item through lockItemOrGetLockState on one shared transaction, stops at
            /// the first failure and rolls everything back. currentLocks receives rows found with
            /// InsertSuccess and the blocking row; items inserted by this call are not listed. A
            /// LockStateQueryException from any item leaves the method before Commit or Rollback is
            /// reached.
            /// </summary>
            private bool attemptMultipleLockOrException(LockableItemList requestedLocks, out LockableItemList currentLocks) {
                bool succeeded = false;
                currentLocks = new LockableItemList();

                LockableItemDataAccess da = new LockableItemDataAccess(this.LockManager.Context);
                using (TransactionScope scope = da.BeginTransaction()) {
                    foreach (LockableItem requestedLock in requestedLocks) {
                        LockableItem currentLock  = null;
                        succeeded = this.lockItemOrGetLockState(da, requestedLock, false, out currentLock);

                        // lockItemOrGetLockState either throws or returns with currentLock set, so
                        // currentLock has a value here.
                        if (currentLock.LockStatus == LockStatus.InsertSuccess || !succeeded) {
                            currentLocks.Add(currentLock);
                        }

                        if (!succeeded) {
                            break;
                        }
                    }

                    if (succeeded) {
                        scope.Commit();
                    }
                    else {
                        scope.Rollback();
                    }
                }

                return succeeded;
            }

            internal override bool TryLock(LockableItem requestedLock, bool reacquireLock,
                int maxLockTime, out LockableItem currentLock) {
                // A null data access runs the single lock on its own data access, outside any
                // caller's transaction.
                return this.lockItemOrGetLockState(null, requestedLock, reacquireLock, out currentLock);
            }

            /// <summary>
            /// Same exception rules as the mutex strategy's Lock: the holder row and its cached
            /// user info are checked with Guard, then the same-user or another-user exception is
            /// thrown.
            /// </summary>
            internal override LockableItem Lock(LockableItem requestedLock, int maxLockTime) {
                LockableItem currentLock;
                if (!this.TryLock(requestedLock, false, maxLockTime, out currentLock)) {
                    Guard.VerifyArgumentNotNull(currentLock, "currentLock");
                    var ui = CachedUserInfoProvider.GetCachedUserInfo(this.LockManager.Context.DataSourceName)
                        .Find(currentLock.UserID);
                    Guard.VerifyArgumentNotNull(ui, "ui");
                    string message = String.Format(
                        "The item is already locked. Item Lock Status: {0}.",
                        currentLock.LockStatus);

                    if (this.LockManager.Context.UserID == ui.ID) {
                        throw new LockedBySameUserException(message, ui);
                    }

                    throw new LockedByAnotherUserException(message, ui);
                }

                return currentLock;
            }

            internal override void Unlock(LockableItem lockItem) {
                this.TryUnlock(lockItem);
            }

            internal override bool TryUnlock(LockableItem lockItem) {
                var da = new LockableItemDataAccess(this.LockManager.Context);
                return da.DeleteLockableItem(lockItem);
            }

            internal override bool TryForceUnlock(LockableItem lockItem, long itemID) {
                var da = new LockableItemDataAccess(this.LockManager.Context);
                return da.ForceDeleteLockableItemForCurrentUserSession(lockItem, itemID);
            }

            internal override bool RemoveDeadlock(LockableItem lockItem) {
                var da = new LockableItemDataAccess(this.LockManager.Context);
                return da.ForceDeleteLockableItem(lockItem);
            }
            
            internal override bool TryLockMultiple(LockableItemList requestedLocks,
                int maxLockTime, out LockableItemList currentLocks) {
                return this.attemptMultipleLockOrException(requestedLocks, out currentLocks);
            }

            /// <summary>
            /// Reports failure the same way as the mutex strategy's LockMultiple.
            /// </summary>
            internal override void LockMultiple(LockableItemList requestedLocks, int maxLockTime) {
                LockableItemList currentLocks;
                if (!this.TryLockMultiple(requestedLocks, maxLockTime, out currentLocks)) {
                    UserInfo ui = null;
                    if (currentLocks.Count > 0) {
                        ui = CachedUserInfoProvider.GetCachedUserInfo(this.LockManager.Context.DataSourceName)
                            .Find(currentLocks[0].UserID);
                    }
                    throw new LockedByAnotherUserException("Item is locked by another user.", ui);
                }
            }

            internal override void UnlockMultiple(
                LockableItemList lockItems) {
                // Deletes every item in one transaction; Commit is reached only if no delete
                // throws.
                LockableItemDataAccess da = new LockableItemDataAccess(this.LockManager.Context);
                using (TransactionScope scope = da.BeginTransaction()) {
                    foreach (LockableItem lockedItem in lockItems) {
                        LockableItemDataAccess.DeleteInTransaction(da, lockedItem);
                    }
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Builds a LockContext from the session and also keeps the session itself.
        /// </summary>
        public LockManager(Session session) : this(new LockContext(session)) {
            _session = session;
        }

        /// <summary>
        /// Used when a LockContext already exists; no session is kept.
        /// </summary>
        internal LockManager(LockContext context) {
            this.Context = context;
            _transaction = null;
        }

        /// <summary>
        /// Takes the database mutex in its constructor and releases it once on Dispose;
        /// ObtainDatabaseMutex returns one for a using block. If taking the mutex fails, the
        /// constructor throws and no handle exists to dispose.
        /// </summary>
        internal sealed class DatabaseMutexHandle : IDisposable {
            private LockManager _lm;
            private bool _isDisposed;

            internal DatabaseMutexHandle(LockManager lm) {
                Guard.VerifyArgumentNotNull(lm, nameof(lm));
                _lm = lm;
                _lm.GetDatabaseMutex();
            }

            public void Dispose() {
                if (!_isDisposed) {
                    if (_lm != null) {
                        _lm.ReleaseDatabaseMutex();
                        _lm = null;
                    }
                    _isDisposed = true;
                }
            }
        }

        /// <summary>
        /// Try to obtain a lock on the requested key.
        /// If lock is already locked this method will return false.  If successful the method will return
        /// true and the desposable object passed in will contain a lock handle.  Lock handle should be assigned
        /// in a using statement.
        /// </summary>
        /// <param name="requestedLock"></param>
        /// <param name="disposable"></param>
        /// <returns></returns>
        public bool TryObtainLock(LockableItem requestedLock, out IDisposable disposable) {
            // The handle wraps currentLock, the row that TryLock reports, and is created only on
            // success; on failure disposable stays null.
            disposable = null;
            LockableItem currentLock = null;
            if (this.TryLock(requestedLock, out currentLock)) {
                disposable = new LockKeyHandle(this, currentLock);
                return true;
            }

            return false;
        }

        public bool TryObtainLock(LockableItem requestedLock, bool reacquireLock, out IDisposable disposable) {
            // Same as the two-argument form, except that a reacquired lock comes back with
            // ReAcquireSuccess, which the handle also releases.
            disposable = null;
            LockableItem currentLock = null;
            if (this.TryLock(requestedLock, reacquireLock, out currentLock)) {
                disposable = new LockKeyHandle(this, currentLock);
                return true;
            }

            return false;
        }

        public IDisposable ObtainLock(LockableItem requestedLock) {
            // Lock throws when the item is held. On success the handle wraps the caller's item,
            // whose status the insert path set to LockSuccess on that same object.
            this.Lock(requestedLock);
            return new LockKeyHandle(this, requestedLock);
        }

        /// <summary>
        /// This function returns true if we could obtain information about the lock that was passed in.  The status of the
        /// lock or if it is even locked is stored in the 'currentLock' lockable item that is passed out.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool IsLocked(LockableItem item, out LockableItem currentLock) {
            Meldanix.Core.Data.LockableItemDataAccess da = new Meldanix.Core.Data.LockableItemDataAccess(this.Context);
            return da.GetLockableItem(item, out currentLock);
        }

        public LockContext Context {
            get;
            private set;
        }

        public void Lock(LockableItem requestedLock) {
            LockMethodType lockType = this.getLockMethodType(this.Context.DataSourceName);
            // Like every public lock call here, this passes 0 as maxLockTime, so the mutex
            // strategy sleeps 5 ms between polls.
            LockMethod.GetLockMethod(this, lockType).Lock(requestedLock, 0);
        }

        public bool TryLock(LockableItem lockItem, out LockableItem currentLock) {
            // Never reacquires an existing lock.
            return this.TryLock(lockItem, false, out currentLock);
        }

        public bool TryLock(LockableItem requestedLock, bool reacquireLock, out LockableItem currentLock) {
            return this.tryLock(requestedLock, reacquireLock, 0, out currentLock);
        }

        private bool tryLock(LockableItem requestedLock, bool reacquireLock, 
            int maxLockTime, out LockableItem currentLock) {
            LockMethodType lockType = this.getLockMethodType(this.Context.DataSourceName);
            return LockMethod.GetLockMethod(this, lockType)
                .TryLock(requestedLock, reacquireLock, maxLockTime, out currentLock);
        }

        public void Unlock(LockableItem lockItem) {
            LockMethodType lockType = this.getLockMethodType(this.Context.DataSourceName);
            // The strategy's Unlock drops TryUnlock's result; call TryUnlock to learn whether a
            // row was removed.
            LockMethod.GetLockMethod(this, lockType).Unlock(lockItem);
        }

        public bool TryUnlock(LockableItem lockItem) {
            LockMethodType lockType = this.getLockMethodType(this.Context.DataSourceName);
            return LockMethod.GetLockMethod(this, lockType).TryUnlock(lockItem);
        }

        public bool TryForceUnlock(LockableItem lockItem, long itemID) {
            LockMethodType lockType = this.getLockMethodType(this.Context.DataSourceName);
            return LockMethod.GetLockMethod(this, lockType).TryForceUnlock(lockItem, itemID);
        }

        public bool RemoveDeadlock(LockableItem lockItem) {
            LockMethodType lockType = this.getLockMethodType(this.Context.DataSourceName);
            return LockMethod.GetLockMethod(this, lockType).RemoveDeadlock(lockItem);
        }

        public bool TryLockMultiple(LockableItemList requestedLocks, out LockableItemList currentLocks) {
            LockMethodType lockType = this.getLockMethodType(this.Context.DataSourceName);
            // All or nothing: when this returns false, none of the requested locks is kept and
            // currentLocks lists the rows that were found.
            return LockMethod.GetLockMethod(this, lockType).TryLockMultiple(requestedLocks, 0, out currentLocks);
        }

        public void LockMultiple(LockableItemList requestedLocks) {
            LockMethodType lockType = this.getLockMethodType(this.Context.DataSourceName);
            LockMethod.GetLockMethod(this, lockType).LockMultiple(requestedLocks, 0);
        }

        public void UnlockMultiple(LockableItemList lockItems) {
            LockMethodType lockType = this.getLockMethodType(this.Context.DataSourceName);
            LockMethod.GetLockMethod(this, lockType).UnlockMultiple(lockItems);
        }

        /// <summary>
        /// Get the user info for a locked item.
        /// </summary>
        /// <param name="lockItem"></param>
        /// <param name="lockUserInfo"></param>
        /// <returns>
        /// true if the lock exists, false if the user is considered unlocked
        /// </returns>
        public bool GetCurrentLockUserInfo(ILockable lockItem, out UserInfo lockUserInfo) {
            lockUserInfo = null;
            LockableItem currentLockableItem = null;
            // Wraps the ILockable in a LockableItem for this context so the data access can look
            // it up; the holder's user info is read only when a row exists.
            var da = new LockableItemDataAccess(this.Context);
            var ret = da.GetLockableItem(new LockableItem(this.Context, lockItem), out currentLockableItem);

            if (ret) {
                lockUserInfo = CachedUserInfoProvider.GetCachedUserInfo(this.Context.DataSourceName)
                    .Find(currentLockableItem.UserID);
            }

            return ret;
        }

        /// <summary>
        /// Get all batches that are currently locked.
        /// </summary>
        /// <param name="includeCustomQueues"></param>
        /// <returns></returns>
        public Dictionary<long, string> GetLockedBatches(bool includeCustomQueues) {
            var da = new LockableItemDataAccess(this.Context);
            return da.GetLockedBatches(includeCustomQueues);
        }

        /// <summary>
        /// Get all docSets that are currently locked.
        /// </summary>
        /// <returns></returns>
        public Dictionary<long, string> GetLockedDocSets() {
            var da = new LockableItemDataAccess(this.Context);
            return da.GetLockedDocSets();
        }

        /// <summary>
        /// Obtain the lock manager mutex.
        /// </summary>
        /// <returns></returns>
        internal DatabaseMutexHandle ObtainDatabaseMutex() {
            return new DatabaseMutexHandle(this);
        }

        /// <summary>
        /// Opens a transaction and runs the update; if it affects no row, the row is inserted
        /// instead. The transaction stays open in _transaction until ReleaseDatabaseMutex commits
        /// it, so the mutex lasts exactly as long as that transaction. Any failure disposes the
        /// transaction and is rethrown as AttainDBMutexException with the cause inside.
        /// </summary>
        internal void GetDatabaseMutex() {
            try {
                Meldanix.Core.Data.ILockManagerDataAccess da
                    = Data.LockManagerDataAccessRegistry.Instance.GetService()
                    .Create(this.Context.DataSourceName);
                _transaction
                    = da.BeginTransaction();
                if (da.ExecuteUpdateNonQuery() < 1) {
                    da.ExecuteInsertNonQuery();
                }
            }
            catch (Exception exception)
            {
                if (_transaction != null) {
                    _transaction.Dispose();
                    _transaction = null;
                }
                throw new AttainDBMutexException("Failed to get database mutex.", exception);
            }
        }

        /// <summary>
        /// Commits and disposes the mutex transaction when one is open, and does nothing otherwise;
        /// a failure is wrapped in ReleaseDBMutexException.
        /// </summary>
        internal void ReleaseDatabaseMutex() {
            try {
                if (_transaction != null) {
                    _transaction.Commit();
                    _transaction.Dispose();
                }
            }
            catch (Exception exception) {
                throw new ReleaseDBMutexException("Failed to release database mutex.", exception);
            }
        }

        /// <summary>
        /// Read from SystemProperties on every call rather than stored in this object.
        /// </summary>
        private LockMethodType getLockMethodType(string dataSourceName) {
            return SystemProperties.GetSystemProperties(dataSourceName).LockMethodType;
        }
    }
}
