using System;
using System.Threading.Tasks;

namespace Meldanix.StateStore.Abstractions
{
    /// <summary>
    /// Represents a basic ephemeral state store
    /// </summary>
    public interface IStateStore
    {
        /// <summary>
        /// Sets a value in the state store.
        /// </summary>
        /// <param name="key">The key to be used to retrieve the value.</param>
        /// <param name="data">The data to be stored.</param>
        void SetValue(string key, byte[] data, TimeSpan? slidingExpiration = null);

        /// <summary>
        /// Sets a value in the state store in an asynchronous manner.
        /// </summary>
        /// <param name="key">The key to be used to store the value.</param>
        /// <param name="data">The data to be stored.</param>
        /// <param name="slidingExpiration">The amount of time an entry can be inactive (e.g. not accessed) before it will be removed from the state store. When null, the default Sliding Expiration from <see cref="StateStoreBaseOptions"/> will be used.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        Task SetValueAsync(string key, byte[] data, TimeSpan? slidingExpiration = null);

        /// <summary>
        /// Returns a value from the state store, or null, if the value is not present.
        /// </summary>
        /// <param name="key">The key used to retrieve the byte array.</param>
        /// <returns>The value from the state store, or null if the value is not present.</returns>
        byte[] GetValue(string key);

        /// <summary>
        /// Returns a value from the state store, or null, if the value is not present in an asynchronous manner.
        /// </summary>
        /// <param name="key">The key used to retrieve the byte array.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        Task<byte[]> GetValueAsync(string key);

        /// <summary>
        /// Removes the value for the provided key. Returns silently if the value cannot be found.
        /// </summary>
        /// <param name="key">The key to be used to remove the value.</param>
        void RemoveKey(string key);

        /// <summary>
        /// Removes the value for the provided key in an asynchronous manner. Returns silently if the value cannot be found.
        /// </summary>
        /// <param name="key">The key to be used to remove the value.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        Task RemoveKeyAsync(string key);
    }
}
