/*
 * Holds the tokens of one acquisition and keeps them alive: a timer calls the storage provider's
 * heartbeat at a fixed interval, and a failed heartbeat marks the lease expired. IsExpired also
 * compares each token's own expiration time with the time provider, so a lease counts as expired
 * once any token lapses, even before a heartbeat fails. Disposing stops the timer and then asks
 * the storage provider to release every token.
 */
namespace BRARENEX.Interop.LeaseLocks.LeaseLock
{
    using System;
    using System.Collections.Generic;
    using System.Timers;
    using StorageProvider;
    using Utilities;

    internal sealed class LeaseLock<T> :
        ILeaseLock
    {
        private readonly IStorageProvider<T> _storageProvider;
        private Timer _heartBeatTimer;
        private IReadOnlyCollection<ILockToken<T>> _tokens;
        /// <summary>
        /// Set from the timer callback once a heartbeat fails and never cleared, so once expired a
        /// lease stays expired.
        /// </summary>
        private bool _isExpired;
        private ITimeProvider _timeProvider;

        public bool IsExpired
        {
            get
            {
                var expired = false;
                var currentTime = _timeProvider.GetUtcTime();

                if (_isExpired)
                {
                    return true;
                }

                // One lapsed token expires the whole lease: with tokens expiring at 10:00:30 and
                // 10:01:00, a current time of 10:00:45 returns true.
                foreach (var token in _tokens)
                {
                    if (currentTime > token.LockExpirationTime)
                    {
                        expired = true;
                        break;
                    }
                }

                return expired;
            }
        }

        public LeaseLock(IStorageProvider<T> storageProvider, IReadOnlyCollection<ILockToken<T>> tokens, long heartbeatInterval, ITimeProvider timeProvider)
        {
            Guard.VerifyArgumentNotNull(storageProvider, nameof(storageProvider));
            Guard.VerifyArgumentNotNull(tokens, nameof(tokens));
            Guard.VerifyItemsInCollection(tokens, nameof(tokens));
            Guard.VerifyArgumentGreaterThanZero(heartbeatInterval, nameof(heartbeatInterval));
            Guard.VerifyArgumentNotNull(timeProvider, nameof(timeProvider));

            _storageProvider = storageProvider;
            _tokens = tokens;
            _timeProvider = timeProvider;

            setHeartbeatTimer(heartbeatInterval);
        }

        private void setHeartbeatTimer(long intervalLengthInSeconds)
        {
            _heartBeatTimer = new Timer();
            _heartBeatTimer.Elapsed += heartBeatLock;
            // The timer takes milliseconds, so 15 seconds becomes 15000; the timer keeps firing
            // until it is disposed.
            _heartBeatTimer.Interval = TimeSpan.FromSeconds(intervalLengthInSeconds).TotalMilliseconds;
            _heartBeatTimer.Enabled = true;
        }

        private void heartBeatLock(object source, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread on each tick; a false result, such as when storage no
            // longer holds a token, flags the lease as expired.
            var result = _storageProvider.HeartBeatLocks(_tokens);
            if (!result)
            {
                _isExpired = true;
            }
        }
        #region IDisposable Support
        private bool disposedValue = false;

        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The timer is stopped before release, so no further ticks are scheduled to
                    // heartbeat tokens that are being released.
                    _heartBeatTimer.Dispose();
                    _storageProvider.ReleaseLocks(_tokens);
                }

                // After the first call, further Dispose calls do nothing.
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
