using System.Threading.Tasks;

namespace Meldanix.PlatformRuntimeServices
{
    /// <summary>
    /// A service which exposes APIs to create, access, and remove API session objects.
    /// Session objects are supported by a backing state store which may be external or internal to the process.
    /// </summary>
    public interface ISessionState
    {
        /// <summary>
        /// Create a session entry or update an existing session entry.
        /// </summary>
        /// <param name="key">The key to store the value under.</param>
        /// <param name="value">The value to store.</param>
        bool Set(string key, byte[] value);

        /// <summary>
        /// Create a session entry or update an existing session entry.
        /// </summary>
        /// <param name="key">The key to store the value under.</param>
        /// <param name="value">The value to store.</param>
        Task<bool> SetAsync(string key, byte[] value, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Get an existing session entry.
        /// </summary>
        /// <param name="key">The key of the value to return.</param>
        byte[] Get(string key);

        /// <summary>
        /// Get an existing session entry.
        /// </summary>
        /// <param name="key">The key of the value to return.</param>
        Task<byte[]> GetAsync(string key, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <summary>
        /// Remove an existing session entry.
        /// </summary>
        /// <param name="key">The key of the session to be removed.</param>
        void Remove(string key);

        /// <summary>
        /// Remove an existing session entry.
        /// </summary>
        /// <param name="key">The key of the session to be removed.</param>
        Task RemoveAsync(string key, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
    }
}
