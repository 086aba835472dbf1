/*
 * Stores lease locks as rows in the leases table, one row per lock key. Acquiring first deletes
 * expired rows of the same lock type, then bulk inserts new rows stamped with the time provider's
 * clock and wraps each new lease number in a token; if the insert reports failure or throws a
 * database exception, the whole request returns null. Heartbeats rewrite last-access times and
 * releases delete rows, each by lease number in one statement, and they succeed only when the
 * affected row count equals the token count. String keys are hashed to numbers and then take the
 * same path.
 */
using System.Collections.Generic;
using System.Linq;
using BRARENEX.Interop.LeaseLocks.Configuration;
using BRARENEX.Interop.Utilities;
using BRARENEX.Interop.Utilities.Hashing;
using BRARENEX.Interop.LeaseLocks.StorageProvider;
using Meldanix.Data;
using FenteLor;
using Microsoft.Extensions.Logging;
using LeaseLock;
using BRARENEX.Interop.OnBaseLeaseLocks.DatabaseContextProvider;
using Guard = BRARENEX.Interop.Utilities.Guard;

namespace BRARENEX.Interop.OnBaseLeaseLocks.StorageProvider
{
    /// <inheritdoc />
    public sealed class OnBaseStorageProvider : IStorageProvider<long>
    {
        private readonly ILogger _logger;
        private readonly IDatabaseContextProvider _databaseContextProvider;
        private readonly ITimeOutConfigurationProvider _timeOutConfigurationProvider;
        private readonly ITimeProvider _timeProvider;
        private readonly IStringHasher _hasher;
        
        /// <inheritdoc cref="IStorageProvider{T}" />
        public OnBaseStorageProvider(
            ILogger<OnBaseStorageProvider> logger, 
            IDatabaseContextProvider databaseContextProvider,
            ITimeOutConfigurationProvider timeOutConfigurationProvider, 
            ITimeProvider timeProvider,
            IStringHasher hasher)
        {
            Guard.VerifyArgumentNotNull(logger, nameof(logger));
            Guard.VerifyArgumentNotNull(databaseContextProvider, nameof(databaseContextProvider));
            Guard.VerifyArgumentNotNull(timeOutConfigurationProvider, nameof(timeOutConfigurationProvider));
            Guard.VerifyArgumentNotNull(timeProvider, nameof(timeProvider));
            Guard.VerifyArgumentNotNull(hasher, nameof(hasher));
            _logger = logger;
            _databaseContextProvider = databaseContextProvider;
            _timeOutConfigurationProvider = timeOutConfigurationProvider;
            _timeProvider = timeProvider;
            _hasher = hasher;
        }

        /// <summary>
        /// The parameter is an InClauseList of lease numbers, and the number of deleted rows is
        /// compared with the token count in ReleaseLocks.
        /// </summary>
        private static readonly IModifierQuery bulkDeleteLeaseLockWithLockIds =
            Meldanix.Data.Delete<leases>.Where.
                Column(leases.Columns.LEASENUM).In.Values.
            EndQuery;

        /// <summary>
        /// The first parameter is the cutoff time and the second is the lock type, so only stale
        /// rows of the type being acquired are removed.
        /// </summary>
        private static readonly IModifierQuery
            deleteExpiredLeaseLocks =
                Meldanix.Data.Delete<leases>.Where.
                    Column(leases.Columns.LASTACCESSTIME).LessThan.Value.And.
                    Column(leases.Columns.LOCKTYPE).Equals.Value.
                EndQuery;

        /// <summary>
        /// The parameters are the new access time followed by the InClauseList of lease numbers.
        /// </summary>
        private static readonly IModifierQuery bulkUpdateLeaseLockAccessTime =
            Meldanix.Data.Update<leases>.Set.
                Column(leases.Columns.LASTACCESSTIME).Equals.Value.
            Where.
                Column(leases.Columns.LEASENUM).In.Values.
            EndQuery;

        /// <inheritdoc />
        public ILockToken<long> AcquireLock(LockType type, long lockKey, BRARENEX.Interop.LeaseLocks.LeaseLock.Actor actor)
        {
            Guard.VerifyArgumentNotNull(actor, nameof(actor));
            var locks = AcquireLocks(type, new List<long> { lockKey }, actor);
            // When acquisition fails, the null from AcquireLocks passes straight through;
            // otherwise the one-key list yields exactly one token.
            return locks?.Single();
        }

        /// <inheritdoc />
        public IEnumerable<ILockToken<long>> AcquireLocks(LockType type, IEnumerable<long> lockKeys, BRARENEX.Interop.LeaseLocks.LeaseLock.Actor actor)
        {
            Guard.VerifyArgumentNotNull(lockKeys, nameof(lockKeys));
            Guard.VerifyArgumentNotNull(actor, nameof(actor));

            // Duplicate keys are dropped so that one request never inserts two rows for the same
            // key, and the token count follows the distinct count: keys 5, 5, 7 give two tokens.
            var distinctLockKeys = lockKeys.Distinct().ToList();

            var databaseContext = _databaseContextProvider.CreateDatabaseContext();

            // Expired leases of this type are cleared before the insert, so a key whose previous
            // holder stopped heartbeating can be taken again.
            cleanUpExpiredLocks(type, databaseContext);

            var now = _timeProvider.GetUtcTime();
            var leaseLocks = new List<leases>();

            foreach (var lockKey in distinctLockKeys)
            {
                leaseLocks.Add(new leases
                {
                    locktype = (long)type, keynum = lockKey, lastaccesstime = now, usernum = actor.ID.Value, initiallocktime = now
                });
            }

            // All rows go in as one bulk insert, and a failure returns null for the entire request
            // without creating any tokens.
            if (!bulkInsertLocks(type, distinctLockKeys, databaseContext, leaseLocks)) return null;

            var lockTokens = new List<OnBaseLockToken>();
            foreach (var leasedLock in leaseLocks)
            {
                // The token value is each row's leasenum after the insert, and the expiry comes
                // from a fresh time reading in the token constructor, not from now.
                var token = new OnBaseLockToken(leasedLock.leasenum, type, _timeOutConfigurationProvider.GetConfiguredLeaseTimeSeconds(type), _timeProvider);
                lockTokens.Add(token);
            }

            return lockTokens;
        }

        /// <inheritdoc />
        public ILockToken<long> AcquireLock(LockType type, string lockKey, BRARENEX.Interop.LeaseLocks.LeaseLock.Actor actor)
        {
            Guard.StringIsNotNullOrWhitespace(lockKey, nameof(lockKey));
            Guard.VerifyArgumentNotNull(actor, nameof(actor));
            return AcquireLock(type, _hasher.GetStringHashCode(lockKey), actor);
        }

        /// <inheritdoc />
        public IEnumerable<ILockToken<long>> AcquireLocks(LockType type, IEnumerable<string> lockKeys, BRARENEX.Interop.LeaseLocks.LeaseLock.Actor actor)
        {
            Guard.VerifyArgumentNotNull(lockKeys, nameof(lockKeys));
            Guard.VerifyArgumentNotNull(actor, nameof(actor));

            // Different strings with the same hash map to the same lock key and collapse in the
            // Distinct step, so fewer tokens than strings can come back.
            return AcquireLocks(type, lockKeys.Select(s => (long)_hasher.GetStringHashCode(s)), actor);
        }

        /// <inheritdoc />
        public bool HeartBeatLocks(IEnumerable<ILockToken<long>> lockTokens)
        {
            Guard.VerifyArgumentNotNull(lockTokens, nameof(lockTokens));
            
            var databaseContext = _databaseContextProvider.CreateDatabaseContext();
            var utcTime = _timeProvider.GetUtcTime();
            var lockIds = new InClauseList(lockTokens.Select(x => x.Token));
            // One time reading sets every access time in a single statement, and the same value is
            // copied into the in-memory tokens on success.
            var countUpdated = databaseContext.Execute(bulkUpdateLeaseLockAccessTime, new object[] { utcTime, lockIds });

            // A duplicate token in the input breaks the count: two copies of lease 9 update one
            // row against a count of two, so the call returns false. Rows that did update stay
            // updated, but the tokens keep their old access times.
            var result = countUpdated == lockTokens.Count();
            if (result)
            {
                foreach (var lockToken in lockTokens)
                {
                    lockToken.UpdateLastAccess(utcTime);
                }
                _logger.LogTrace("Heartbeat successful for lock tokens {LockTokens}", lockTokens.Select(x => x.Token));
                return true;
            }
            else
            {
                _logger.LogTrace("Unable to heartbeat lock token {LockTokens}", lockTokens.Select(x => x.Token));
                return false;
            }
        }

        /// <inheritdoc />
        public bool ReleaseLocks(IEnumerable<ILockToken<long>> lockTokens)
        {
            Guard.VerifyArgumentNotNull(lockTokens, nameof(lockTokens));

            var databaseContext = _databaseContextProvider.CreateDatabaseContext();
            var lockIds = new InClauseList(lockTokens.Select(x => x.Token));
            var countUpdated = databaseContext.Execute(bulkDeleteLeaseLockWithLockIds, new object[] { lockIds });
            
            // As with heartbeats, a count mismatch returns false even though any matched rows have
            // already been deleted.
            var result = countUpdated == lockTokens.Count();
            if (result)
            {
                _logger.LogTrace("Release successful for lock tokens {LockTokens}", lockTokens.Select(x => x.Token));
                return true;
            }
            else
            {
                _logger.LogTrace("Unable to release lock token {LockTokens}", lockTokens.Select(x => x.Token));
                return false;
            }
        }

        private bool bulkInsertLocks(LockType type, IEnumerable<long> distinctLockKeys, DatabaseContext databaseContext, List<leases> leaselocks)
        {
            try
            {
                var inserted = databaseContext.BulkInsert(leaselocks, false);
                if (inserted == false)
                {
                    _logger.LogTrace("Unable to get {LockType} lock Tokens for {LockKeys}", type.ToString(), distinctLockKeys);
                    return false;
                }
            }
            catch (Meldanix.Data.Exceptions.DatabaseException)
            {
                //If we got a primary key constraint violation, it means another process created a token and inserted this row before us which means we don't have a lock.
                _logger.LogTrace("Unable to get {LockType} lock Tokens for {LockKeys}", type.ToString(), distinctLockKeys);
                return false;
            }

            return true;
        }

        private void cleanUpExpiredLocks(LockType type, DatabaseContext databaseContext)
        {
            // The cutoff is now minus the configured lease time: with the clock at 12:00:00 and 60
            // seconds configured, rows of this type last accessed before 11:59:00 are deleted.
            var now = _timeProvider.GetUtcTime() - System.TimeSpan.FromSeconds(_timeOutConfigurationProvider.GetConfiguredLeaseTimeSeconds(type));
            databaseContext.Execute(deleteExpiredLeaseLocks, new object[]{now, type});
        }
    }
}
