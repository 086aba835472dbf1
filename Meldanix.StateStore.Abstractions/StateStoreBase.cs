using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Meldanix.StateStore.Abstractions
{
    /// <summary>
    /// Provides a base implementation for <see cref="IStateStore"/> instances.
    /// </summary>
    public abstract class StateStoreBase : IStateStore
    {
        private readonly ILogger _logger;
        private readonly TimeSpan _defaultSlidingExpiration;
        private readonly string _keyPrefix;

        /// <summary>
        /// Initializes a new instance of the <see cref="StateStoreBase"/> class.
        /// </summary>
        /// <param name="logger">The logger instance.</param>
        /// <param name="options">The options to be applied.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="logger"/> is null.</exception>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="options"/> is null.</exception>
        protected StateStoreBase(ILogger logger, IOptions<StateStoreBaseOptions> options)
        {
            // The options are checked before the logger, so when both are null the exception names
            // options.
            if (options == null) throw new ArgumentNullException(nameof(options));

            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // The options are read once, at construction. Changes made to the options object
            // afterwards do not affect this instance.
            _defaultSlidingExpiration = options.Value.DefaultSlidingExpiration;
            _keyPrefix = options.Value.KeyPrefix;

            // The prefix is written to the debug log.
            _logger.LogDebug(
                "Creating State Store with sliding expiration: '{SlidingExpiration}' and KeyPrefix: '{KeyPrefix}'",
                _defaultSlidingExpiration,
                _keyPrefix);
        }

        /// <summary>
        /// This is the single place where the stored key is derived. Every public operation must go
        /// through it so that set, get and remove address the same entry.
        /// </summary>
        private string GetKeyWithKeyPrefix(string key, string prefix)
        {
            _logger.LogTrace("GetKeyWithKeyPrefix - Key: '{key}' Prefix: '{prefix}'", key, prefix);

            // A null or empty prefix leaves the key unchanged. With prefix "app" the key "user1"
            // becomes "app:user1". A prefix containing ':' can therefore produce the same stored
            // key as a different prefix and key pair.
            if (string.IsNullOrEmpty(prefix))
            {
                return key;
            }
            else
            {
                // Explicitly using a ':' as a delimiter for easier identification from other keys
                return prefix + ":" + key;
            }
        }

        /// <summary>
        /// Sets a value in the state store.
        /// </summary>
        /// <param name="key">The key to be used to retrieve the value.</param>
        /// <param name="data">The data to be stored.</param>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="key"/> is null.</exception>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="data"/> is null.</exception>
        public void SetValue(string key, byte[] data, TimeSpan? slidingExpiration = null)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            if (data == null) throw new ArgumentNullException(nameof(data));

            // An override below one second, or none at all, falls back to the configured default
            // instead of throwing. For example, 500 ms or TimeSpan.Zero becomes the default, and
            // exactly 1 second is kept as given.
            var slidExp = (slidingExpiration.HasValue &&
                           slidingExpiration.Value >= StateStoreBaseOptions.MinimumSlidingExpiration)
                ? slidingExpiration.Value
                : _defaultSlidingExpiration;

            _logger.LogTrace("SetValue - Sliding Expiration set to '{slidExp}'", slidExp);
            var actualKey = GetKeyWithKeyPrefix(key, _keyPrefix);

            // A false result from the implementation is only logged as an error. The caller gets
            // no exception and no return value, so a failed write cannot be told apart from a
            // successful one.
            if (!SetValueImplementation(actualKey, data, slidExp))
            {
                _logger.LogError("SetValue - Operation failed for Key: '{key}'", key);
            }
            // This debug line runs whether the write succeeded or failed, so it is not evidence
            // that the value was stored.
            _logger.LogDebug("SetValue - Key: '{Key}', Length: '{DataLength}'", key, data.Length);
        }

        /// <summary>
        /// Sets a value in the state store in an asynchronous manner.
        /// </summary>
        /// <param name="key">The key to be used to store the value.</param>
        /// <param name="data">The data to be stored.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="key"/> is null.</exception>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="data"/> is null.</exception>
        public async Task SetValueAsync(string key, byte[] data, TimeSpan? slidingExpiration = null)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            if (data == null) throw new ArgumentNullException(nameof(data));

            // The rule is the same as in SetValue: an override under one second or null falls back
            // to the default. Keep the two methods in step.
            var slidExp = (slidingExpiration.HasValue &&
                           slidingExpiration.Value >= StateStoreBaseOptions.MinimumSlidingExpiration)
                ? slidingExpiration.Value
                : _defaultSlidingExpiration;

            _logger.LogTrace("SetValueAsync - Sliding Expiration set to '{slidExp}'", slidExp);
            var actualKey = GetKeyWithKeyPrefix(key, _keyPrefix);

            // As in SetValue, a false result is logged and not raised. The caller's awaited task
            // completes normally either way.
            if (!await SetValueAsyncImplementation(actualKey, data, slidExp))
            {
                _logger.LogError("SetValueAsync - Operation failed for Key: '{key}'", key);
            }
            _logger.LogDebug("SetValueAsync - Key: '{Key}', Length: '{DataLength}'", key, data.Length);
        }

        /// <summary>
        /// Returns a value from the state store, or null, if the value is not present.
        /// </summary>
        /// <param name="key">The key used to retrieve the byte array.</param>
        /// <returns>The value from the state store, or null if the value is not present.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="key"/> is null.</exception>
        public byte[] GetValue(string key)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));

            var actualKey = GetKeyWithKeyPrefix(key, _keyPrefix);

            var returnValue = GetValueImplementation(actualKey);

            // A missing entry surfaces as null to the caller and is logged as a warning. The
            // implementation is expected to return null for a miss rather than throw.
            if (returnValue == null)
            {
                _logger.LogWarning("GetValue - The operation returned null for Key: '{Key}'", key);
            }
            // The length is logged as null on a miss, because of the null-conditional operator.
            _logger.LogDebug("GetValue - Key: '{Key}', Length: '{DataLength}'", key, returnValue?.Length);

            return returnValue;
        }

        /// <summary>
        /// Returns a value from the state store, or null, if the value is not present in an asynchronous manner.
        /// </summary>
        /// <param name="key">The key used to retrieve the byte array.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="key"/> is null.</exception>
        public async Task<byte[]> GetValueAsync(string key)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));

            var actualKey = GetKeyWithKeyPrefix(key, _keyPrefix);

            var returnValue = await GetValueAsyncImplementation(actualKey);

            if (returnValue == null)
            {
                _logger.LogWarning("GetValueAsync - The operation returned null for Key: '{Key}'", key);
            }
            _logger.LogDebug("GetValueAsync - Key: '{Key}', Length: '{DataLength}'", key, returnValue?.Length);

            return returnValue;
        }

        /// <summary>
        /// Removes the value for the provided key. Returns silently if the value cannot be found.
        /// </summary>
        /// <param name="key">The key to be used to remove the value.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="key"/> is null.</exception>
        public void RemoveKey(string key)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));

            var actualKey = GetKeyWithKeyPrefix(key, _keyPrefix);

            if (!RemoveKeyImplementation(actualKey))
            {
                // A false result from the implementation is treated as "not found" and only warned
                // about. RemoveKey never throws for an absent key, which matches the interface
                // contract.
                _logger.LogWarning("RemoveKey - Key not found: '{Key}'", key);
            }
            _logger.LogDebug("RemoveKey - Key: '{Key}'", key);
        }

        /// <summary>
        /// Removes the value for the provided key in an asynchronous manner. Returns silently if the value cannot be found.
        /// </summary>
        /// <param name="key">The key to be used to remove the value.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="key"/> is null.</exception>
        public async Task RemoveKeyAsync(string key)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));

            var actualKey = GetKeyWithKeyPrefix(key, _keyPrefix);

            // The async remove behaves the same way: a false result only produces a warning.
            if (!await RemoveKeyAsyncImplementation(actualKey))
            {
                _logger.LogWarning("RemoveKeyAsync - Key not found: '{Key}'", key);
            }
            _logger.LogDebug("RemoveKeyAsync - Key: '{Key}'", key);
        }

        /// <summary>
        /// Stores the given data in the state store and using the supplied key to retrieve it later.
        /// </summary>
        /// <param name="key">The key to be used to retrieve the value.</param>
        /// <param name="data">The data to be stored.</param>
        /// <returns>Whether or not the request succeeded.</returns>
        protected abstract bool SetValueImplementation(string key, byte[] data, TimeSpan slidingExpiration);

        /// <summary>
        /// Stores the given data in the state store and using the supplied key to retrieve it later in an asynchronous manner.
        /// </summary>
        /// <param name="key">The key to be used to retrieve the value.</param>
        /// <param name="data">The data to be stored.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        protected abstract Task<bool> SetValueAsyncImplementation(string key, byte[] data, TimeSpan slidingExpiration);

        /// <summary>
        /// Returns a value from the state store, or null, if the value is not present.
        /// </summary>
        /// <param name="key">The key used to retrieve the byte array.</param>
        /// <returns>The value from the state store, or null if the value is not present.</returns>
        protected abstract byte[] GetValueImplementation(string key);

        /// <summary>
        /// Returns a value from the state store, or null, if the value is not present in an asynchronous manner.
        /// </summary>
        /// <param name="key">The key used to retrieve the byte array.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        protected abstract Task<byte[]> GetValueAsyncImplementation(string key);

        /// <summary>
        /// Removes the value for the provided key. Returns silently if the value cannot be found.
        /// </summary>
        /// <param name="key">The key to be used to remove the value.</param>
        /// <returns>Whether or not the request succeeded.</returns>
        protected abstract bool RemoveKeyImplementation(string key);

        /// <summary>
        /// Removes the value for the provided key in an asynchronous manner. Returns silently if the value cannot be found.
        /// </summary>
        /// <param name="key">The key to be used to remove the value.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        protected abstract Task<bool> RemoveKeyAsyncImplementation(string key);
    }
}
