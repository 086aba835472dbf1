using System;
using System.Threading;
using BRARENEX.Interop.LeaseLocks.StorageProvider;
using BRARENEX.Interop.Utilities;
using LeaseLock;

namespace BRARENEX.Interop.OnBaseLeaseLocks.StorageProvider
{
    /// <inheritdoc />
    internal sealed class OnBaseLockToken : ILockToken<long>
    {
        /// <summary>
        /// Times are held as DateTime.ToBinary values so Interlocked can read and write them
        /// atomically; a DateTime field could tear on 32-bit platforms.
        /// </summary>
        private long _binaryLastAccessed;
        private long _binaryExpirationTime;
        private readonly long _secondsUntilTimeout;
        private readonly ITimeProvider _timeProvider;

        /// <summary>
        /// Creates an instance of an <see cref="OnBaseLockToken"/>
        /// </summary>
        /// <param name="token">The token returned from the storage</param>
        /// <param name="lockType">The associated type of lock with this token.</param>
        /// <param name="timeoutInSeconds">The number of seconds before this token times out.</param>
        /// <param name="timeProvider">The <see cref="ITimeProvider"/> that provides time based on the backing database.</param>
        public OnBaseLockToken(long token, LockType lockType, long timeoutInSeconds, ITimeProvider timeProvider)
        {
            Guard.VerifyArgumentGreaterThanZero(timeoutInSeconds, nameof(timeoutInSeconds));
            Guard.VerifyArgumentNotNull(timeProvider, nameof(timeProvider));
            Token = token;
            LockType = lockType;
            _secondsUntilTimeout = timeoutInSeconds;
            _timeProvider = timeProvider;
            // The first expiry is taken from the database clock, not the local one, so every
            // process judges expiry against the same time.
            UpdateLastAccess(_timeProvider.GetUtcTime());
        }

        /// <inheritdoc />
        public long Token { get; }

        /// <inheritdoc />
        public DateTime LastAccessed => DateTime.FromBinary(Interlocked.Read(ref _binaryLastAccessed));

        /// <inheritdoc />
        public LockType LockType { get; }

        /// <inheritdoc />
        public DateTime LockExpirationTime => DateTime.FromBinary(Interlocked.Read(ref _binaryExpirationTime));

        /// <inheritdoc />
        public bool UpdateLastAccess(DateTime dateTime)
        {
            // Expiry is written before last access, so a reader can briefly see the new expiry
            // paired with the old access time.
            updateLockExpirationTime(dateTime);
            Interlocked.Exchange(ref _binaryLastAccessed, dateTime.ToBinary());
            return true;
        }

        private void updateLockExpirationTime(DateTime dateTimeNow)
        {
            // With a timeout of 30 seconds, an access at 12:00:00 gives an expiry of 12:00:30.
            var dateTimeWithExpiration = dateTimeNow.AddSeconds(_secondsUntilTimeout);
            Interlocked.Exchange(ref _binaryExpirationTime, dateTimeWithExpiration.ToBinary());
        }
    }
}
