/*
 * Keeps lock tokens in a concurrent dictionary keyed by numeric key and lock type. A numeric
 * acquire races a fresh Guid token in with GetOrAdd and wins only if its own token was stored. If
 * the current holder has expired, it sweeps all expired tokens and retries once with TryAdd.
 * String keys are hashed to numbers first. Multi-key requests acquire each distinct key in turn
 * and release what they got if one key fails. Heartbeat and release find tokens by reference among
 * the dictionary's values.
 */
namespace BRARENEX.Interop.LeaseLocks.StorageProvider
{
    using Configuration;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using global::LeaseLock;
    using Microsoft.Extensions.Logging;
    using Utilities;
    using Utilities.Hashing;

    public sealed class InMemoryStorageProvider :
        IStorageProvider<Guid>
    {
        private readonly ILogger _logger;
        private readonly ITimeOutConfigurationProvider _timeOutConfigurationProvider;
        private readonly ITimeProvider _timeProvider;
        private readonly IStringHasher _hasher;

        /// <summary>
        /// Maps each key and lock type pair to the one token that currently holds it.
        /// </summary>
        private ConcurrentDictionary<LockTokenKey, ILockToken<Guid>> LockTokens { get; }

        public InMemoryStorageProvider(
            ILogger< InMemoryStorageProvider> logger,
            ITimeOutConfigurationProvider timeOutConfigurationProvider,
            ITimeProvider timeProvider,
            IStringHasher hasher)
        {
            Guard.VerifyArgumentNotNull(logger, nameof(logger));
            Guard.VerifyArgumentNotNull(timeOutConfigurationProvider, nameof(timeOutConfigurationProvider));
            Guard.VerifyArgumentNotNull(timeProvider, nameof(timeProvider));
            Guard.VerifyArgumentNotNull(hasher, nameof(hasher));

            _logger = logger;
            _timeOutConfigurationProvider = timeOutConfigurationProvider;
            _timeProvider = timeProvider;
            _hasher = hasher;

            LockTokens = new ConcurrentDictionary<LockTokenKey, ILockToken<Guid>>();
        }

        public ILockToken<Guid> AcquireLock(LockType type, long lockKey, LeaseLock.Actor actor)
        {
            Guard.VerifyArgumentNotNull(actor, nameof(actor));

            // A new token is built on every call, even if it ends up unused, and its expiry starts
            // from the configured lease time for the type.
            var token = Guid.NewGuid();
            ILockToken<Guid> newToken = new InMemoryLockToken(
                token,
                type,
                _timeOutConfigurationProvider.GetConfiguredLeaseTimeSeconds(type),
                _timeProvider);

            var key = new LockTokenKey(lockKey, type);

            var result = LockTokens.GetOrAdd(key, newToken);
            // GetOrAdd returns whichever token is stored; a matching Guid means this call's token
            // went in, while a different Guid means an existing holder kept the key.
            if (result.Token == token)
            {
                _logger.LogTrace("Lock token acquired for {LockKey}", lockKey);
                return result;
            }

            // if our token isn't the one that was added,
            // check for expiration
            if (checkLockExpired(result))
            {
                // Sweeps every expired token from the dictionary, not just this key, and gets back
                // those whose removal failed.
                var uncleanKeys = cleanupExpiredLocks();

                // If the expired holder could not be removed, the key is still taken, so
                // acquisition fails.
                if (uncleanKeys.Count != 0 && uncleanKeys.ContainsValue(result))
                {
                    _logger.LogError("Unable to remove expired token for {lockKey}", lockKey);
                    return null;
                }

                // TryAdd can still lose to another thread that added a token for this key after
                // the sweep, and in that case null is returned.
                var attempted = LockTokens.TryAdd(key, newToken);
                if (attempted)
                {
                    _logger.LogTrace("Lock token acquired for {LockKey}", lockKey);
                    return newToken;
                }

                // shouldn't happen, but just in case
                _logger.LogError("Unable to create lock for {LockKey}", lockKey);
                return null;
            }

            _logger.LogTrace("Lock currently exists and is not expired for {LockKey}", lockKey);
            return null;
        }

        public IEnumerable<ILockToken<Guid>> AcquireLocks(LockType type, IEnumerable<long> lockKeys, LeaseLock.Actor actor)
        {
            Guard.VerifyArgumentNotNull(lockKeys, nameof(lockKeys));
            Guard.VerifyArgumentNotNull(actor, nameof(actor));

            // Duplicate keys are dropped, so one request never competes with itself; the remaining
            // keys keep their input order.
            var keys = lockKeys.Distinct();
            var locks = new List<ILockToken<Guid>>();

            var failedLockAcquisition = false;
            foreach (var lockKey in keys)
            {
                // Keys are acquired one at a time, so other threads can see a partial set until
                // the loop finishes or the rollback runs.
                var acquireResult = AcquireLock(type, lockKey, actor);
                if (acquireResult == null)
                {
                    failedLockAcquisition = true;
                    break;
                }
                else
                {
                    locks.Add(acquireResult);
                }
            }

            if (failedLockAcquisition)
            {
                // Rolls back the keys already granted: for keys 1, 2 and 3 where 2 is held
                // elsewhere, the token for 1 is released and null is returned.
                ReleaseLocks(locks);
                return null;
            }
            // An empty key list yields an empty, non-null list.
            return locks;
        }

        public ILockToken<Guid> AcquireLock(LockType type, string lockKey, LeaseLock.Actor actor)
        {
            Guard.StringIsNotNullOrWhitespace(lockKey, nameof(lockKey));

            // The string becomes a number by hashing, so two strings with the same hash share one
            // lock key.
            var hash = _hasher.GetStringHashCode(lockKey);

            return AcquireLock(type, hash, actor);
        }

        public IEnumerable<ILockToken<Guid>> AcquireLocks(LockType type, IEnumerable<string> lockKeys, LeaseLock.Actor actor)
        {
            Guard.VerifyArgumentNotNull(lockKeys, nameof(lockKeys));
            Guard.VerifyArgumentNotNull(actor, nameof(actor));

            // Hashes are computed lazily while the numeric overload enumerates them, and strings
            // with equal hashes collapse into one key under Distinct.
            var longValues = lockKeys.Select(s => (long)_hasher.GetStringHashCode(s));

            return AcquireLocks(type, longValues, actor);
        }

        public bool HeartBeatLocks(IEnumerable<ILockToken<Guid>> lockTokens)
        {
            Guard.VerifyArgumentNotNull(lockTokens, nameof(lockTokens));

            // The result is true only when every token was found; a missing token stops the loop
            // and returns false, and an empty input also returns false.
            var anyAttemptFailed = false;
            foreach (var lockToken in lockTokens)
            {
                // Tokens are matched by reference in a linear scan, so only the exact object this
                // store issued counts.
                var existingToken = LockTokens.FirstOrDefault(x => x.Value == lockToken);

                if(existingToken.Value != null)
                {
                    _logger.LogTrace("Heartbeat successful for lock token {LockToken}", lockToken.Token);
                    // Renewal moves the token's expiration forward from the current time.
                    existingToken.Value.UpdateLastAccess(_timeProvider.GetUtcTime());
                    anyAttemptFailed = true;
                }
                else
                {
                    _logger.LogTrace("Unable to heartbeat lock token {LockToken}", lockToken.Token);
                    anyAttemptFailed = false;
                    break;
                }
            }
            return anyAttemptFailed;
        }

        public bool ReleaseLocks(IEnumerable<ILockToken<Guid>> lockTokens)
        {
            Guard.VerifyArgumentNotNull(lockTokens, nameof(lockTokens));

            var anyAttemptFailed = false;
            foreach (var lockToken in lockTokens)
            {
                var existingToken = LockTokens.FirstOrDefault(x => x.Value == lockToken);

                // Removing the exact key and value pair leaves untouched any newer token stored
                // under the same key.
                if (existingToken.Value != null &&
                    ((ICollection<KeyValuePair<LockTokenKey, ILockToken<Guid>>>)LockTokens).Remove(new KeyValuePair<LockTokenKey, ILockToken<Guid>>(existingToken.Key, lockToken)))
                {
                    _logger.LogTrace("Release successful for lock token {LockToken}", lockToken.Token);
                }
                else
                {
                    _logger.LogTrace("Unable to release lock token {LockToken}", lockToken.Token);
                    anyAttemptFailed = true;
                }
            }
            // Returns true only when every token was removed; an empty input returns true.
            return !anyAttemptFailed;
        }

        private Dictionary<LockTokenKey, ILockToken<Guid>> cleanupExpiredLocks()
        {
            var uncleaned = new Dictionary<LockTokenKey, ILockToken<Guid>>();

            // Enumerating a ConcurrentDictionary while entries are being removed is allowed and
            // does not throw.
            foreach (var pair in LockTokens)
            {
                if (checkLockExpired(pair.Value))
                {
                    var result = ReleaseLocks(new List<ILockToken<Guid>> { pair.Value });
                    // A failed release, such as for a token another thread already removed, is
                    // recorded for the caller.
                    if (!result)
                    {
                        uncleaned.Add(pair.Key, pair.Value);
                    }
                }
            }

            return uncleaned;
        }

        private bool checkLockExpired(ILockToken<Guid> lockToken)
        {
            var dateTime = _timeProvider.GetUtcTime();
            // A token counts as expired only strictly after its expiration time; at that exact
            // instant it is still valid.
            return dateTime > lockToken.LockExpirationTime;
        }
    }
}
