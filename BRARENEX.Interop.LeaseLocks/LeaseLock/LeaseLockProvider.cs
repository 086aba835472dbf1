/*
 * Turns storage tokens into leases. Each acquire method asks the storage provider for a token or
 * token set and returns null with a trace log when storage refuses. Otherwise it wraps the tokens
 * in a LeaseLock whose heartbeat interval comes from configuration for the lock type. The lease
 * shares this provider's storage and time provider, so heartbeats and releases go back to the
 * store that issued the tokens. The numeric and string overloads differ only in the key type they
 * forward.
 */
namespace BRARENEX.Interop.LeaseLocks.LeaseLock
{
    using System.Collections.Generic;
    using System.Linq;
    using global::LeaseLock;
    using Configuration;
    using Microsoft.Extensions.Logging;
    using StorageProvider;
    using Utilities;

    public sealed class LeaseLockProvider<T> :
        ILeaseLockProvider
    {
        private readonly IStorageProvider<T> _storageProvider;
        private readonly ILogger _logger;
        private readonly IHeartbeatIntervalConfigurationProvider _heartbeatIntervalConfigurationProvider;
        private readonly ITimeProvider _timeProvider;

        public LeaseLockProvider(
            IStorageProvider<T> storageProvider,
            ILogger<LeaseLockProvider<T>> logger,
            IHeartbeatIntervalConfigurationProvider heartbeatIntervalConfigurationProvider,
            ITimeProvider timeProvider)
        {
            Guard.VerifyArgumentNotNull(storageProvider, nameof(storageProvider));
            Guard.VerifyArgumentNotNull(logger, nameof(logger));
            Guard.VerifyArgumentNotNull(heartbeatIntervalConfigurationProvider, nameof(heartbeatIntervalConfigurationProvider));
            Guard.VerifyArgumentNotNull(timeProvider, nameof(timeProvider));

            _storageProvider = storageProvider;
            _logger = logger;
            _heartbeatIntervalConfigurationProvider = heartbeatIntervalConfigurationProvider;
            _timeProvider = timeProvider;
        }

        public ILeaseLock AcquireLock(LockType type, long lockKey, Actor actor)
        {
            // Null means storage did not grant the key, for instance because an unexpired lease
            // already holds it.
            var token = _storageProvider.AcquireLock(type, lockKey, actor);
            if (token == null)
            {
                _logger.LogTrace("Lock for {LockKey} could not be acquired.", lockKey);
                return null;
            }

            // LeaseLock takes a collection, so the single token is wrapped in a one-element list.
            var locks = new List<ILockToken<T>> { token };

            // The heartbeat interval is looked up for the lock type on every acquisition rather
            // than cached in this provider.
            ILeaseLock lockObject = new LeaseLock<T>(
                _storageProvider,
                locks,
                _heartbeatIntervalConfigurationProvider.GetConfiguredHeartbeatSeconds(type),
                _timeProvider);
            _logger.LogTrace("Lease Lock for {LockKey} acquired with token {lockToken}", lockKey, token.Token);

            return lockObject;
        }

        public ILeaseLock AcquireLocks(LockType type, IEnumerable<long> lockKeys, Actor actor)
        {
            var tokens = _storageProvider.AcquireLocks(type, lockKeys, actor);
            // Materializing once fixes the token set, so the lease and the log see the same
            // tokens; a null from storage stays null through the conditional access.
            var readOnlyTokens = tokens?.ToList().AsReadOnly();

            // Null means the whole request was refused; no partial token set is ever wrapped here.
            if (readOnlyTokens == null)
            {
                _logger.LogTrace("Locks for {LockKeys} could not be acquired.", lockKeys);
                return null;
            }

            ILeaseLock lockObject = new LeaseLock<T>(
                _storageProvider,
                readOnlyTokens,
                _heartbeatIntervalConfigurationProvider.GetConfiguredHeartbeatSeconds(type),
                _timeProvider);
            _logger.LogTrace("Lease Locks for {LockKeys} acquired with tokens {LockTokens}", lockKeys, readOnlyTokens.Select(x => x.Token));

            return lockObject;
        }

        public ILeaseLock AcquireLock(LockType type, string lockKey, Actor actor)
        {
            // Same flow as the numeric overload; the string is passed to storage unchanged, and
            // storage decides how it becomes a key.
            var token = _storageProvider.AcquireLock(type, lockKey, actor);
            if (token == null)
            {
                _logger.LogTrace("Lock for {LockKey} could not be acquired.", lockKey);
                return null;
            }

            var locks = new List<ILockToken<T>> { token };

            ILeaseLock lockObject = new LeaseLock<T>(
                _storageProvider,
               locks.AsReadOnly(),
                _heartbeatIntervalConfigurationProvider.GetConfiguredHeartbeatSeconds(type),
                _timeProvider);
            _logger.LogTrace("Lease Lock for {LockKey} acquired with token {lockToken}", lockKey, token.Token);

            return lockObject;
        }

        public ILeaseLock AcquireLocks(LockType type, IEnumerable<string> lockKeys, Actor actor)
        {
            var tokens = _storageProvider.AcquireLocks(type, lockKeys, actor);
            // Same refusal handling as the numeric multi-key overload, with the strings forwarded
            // unchanged to storage.
            var readOnlyTokens = tokens?.ToList().AsReadOnly();

            if (readOnlyTokens == null)
            {
                _logger.LogTrace("Locks for {LockKeys} could not be acquired.", lockKeys);
                return null;
            }

            ILeaseLock lockObject = new LeaseLock<T>(
                _storageProvider,
                readOnlyTokens,
                _heartbeatIntervalConfigurationProvider.GetConfiguredHeartbeatSeconds(type),
                _timeProvider);
            _logger.LogTrace("Lease Locks for {LockKeys} acquired with tokens {LockTokens}", lockKeys, readOnlyTokens.Select( x => x.Token));

            return lockObject;
        }
    }
}
