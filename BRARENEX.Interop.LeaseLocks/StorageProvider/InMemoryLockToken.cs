/*
 * Holds one in-memory lock grant identified by a Guid. Its last access and expiration times are
 * kept as 64-bit binary DateTime values, so Interlocked can read and replace them atomically from
 * heartbeat and expiry-check threads. Each access update sets the expiration to the access time
 * plus the configured timeout.
 */
namespace BRARENEX.Interop.LeaseLocks.StorageProvider
{
    using System;
    using System.Threading;
    using global::LeaseLock;
    using Utilities;

    internal sealed class InMemoryLockToken :
        ILockToken<Guid>
    {
        private readonly ITimeProvider _timeProvider;
        private readonly long _secondsUntilTimeout;
        private long _binaryLastAccessed;
        private long _binaryExpirationTime;

        public Guid Token { get; }

        public DateTime LastAccessed =>
            DateTime.FromBinary(Interlocked.Read(ref _binaryLastAccessed));

        public LockType LockType { get; }

        public DateTime LockExpirationTime =>
            DateTime.FromBinary(Interlocked.Read(ref _binaryExpirationTime));

        public InMemoryLockToken(Guid token, LockType lockType, long timeoutInSeconds, ITimeProvider timeProvider)
        {
            Guard.VerifyArgumentGreaterThanZero(timeoutInSeconds, nameof(timeoutInSeconds));
            Guard.VerifyArgumentNotNull( timeProvider, nameof(timeProvider));

            Token = token;
            LockType = lockType;
            _secondsUntilTimeout = timeoutInSeconds;
            _timeProvider = timeProvider;

            // Construction counts as the first access, so a fresh token expires one timeout after
            // it is created.
            UpdateLastAccess(_timeProvider.GetUtcTime());
        }

        public bool UpdateLastAccess(DateTime dateTime)
        {
            // Expiration is written before last access, so a reader may briefly see the new
            // expiration together with the previous access time.
            updateLockExpirationTime(dateTime);
            Interlocked.Exchange(ref _binaryLastAccessed, dateTime.ToBinary());
            // Always reports success.
            return true;
        }

        private void updateLockExpirationTime(DateTime dateTimeNow)
        {
            // With a 30-second timeout, an access at 10:00:00 moves the expiration to 10:00:30.
            var newExpirationTime = dateTimeNow.AddSeconds(_secondsUntilTimeout);
            Interlocked.Exchange(ref _binaryExpirationTime, newExpirationTime.ToBinary());
        }
    }
}
