using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.Enumerations;
using System;

namespace Meldanix.ReportingDashboards.Services
{
    /// <summary>
    /// Service for caching objects. Delegates to .NET/DX cache, dashboard cache, and others.
    /// </summary>
    /// <typeparam name="CacheParam">Input parameters for the cache.</typeparam>
    public interface ICacheService<CacheParam> where CacheParam : class
    {
        /// <summary>
        /// Attempts to add the value for the given key along with the given parameters.
        /// Fails if the value is null, an empty string, an empty XmlElement, or the cache refuses it.
        /// T must implement IEquatable, as it does not make sense to cache things that would not be equal.
        /// </summary>
        /// <param name="source">Input parameters for the cache.</param>
        /// <param name="key">Defines type of caching context and values to add.</param>
        /// <param name="value">Value added to cache.</param>
        /// <returns>Returns true if the value was added to cache, otherwise false.</returns>
        bool AddItem(CacheParam source, CoreAbsCacheKey key, object value);

        /// <summary>
        /// Attempts to get the value for the given key with the given parameters. Throws ArgumentException if
        /// <paramref name="defaultValue"/> does not match <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">Type of value being cached.</typeparam>
        /// <param name="source">Input paraneters for the cache.</param>
        /// <param name="key">Defines type of caching context and values to get.</param>
        /// <param name="defaultValue">Returns if key returns no cached value or defaultValue != null when the key is missing.</param>
        /// <exception cref="ArgumentException"/>
        /// <returns>Returns the cached value or the default value if no value was cached.</returns>
        T GetItem<T>(CacheParam source, CoreAbsCacheKey key, object defaultValue);

        /// <summary>
        /// Attempts to get the value for the given key with the given parameters.
        /// </summary>
        /// <typeparam name="T">Type of value being cached.</typeparam>
        /// <param name="source">Input paraneters for the cache.</param>
        /// <param name="key">Defines type of caching context and values to get.</param>
        /// <param name="value">Cached value or default value of <typeparamref name="T"/>.</param>
        /// <returns>True if value is found in cache, otherwise false.</returns>
        bool TryGetItem<T>(CacheParam source, CoreAbsCacheKey key, out T value);

        /// <summary>
        /// Attempts to remove the value for the given key with the given parameters.
        /// </summary>
        /// <param name="source">Input paraneters for the cache.</param>
        /// <param name="key">Defines type of caching context and values to remove.</param>
        /// <returns>Removed value or null if value was not found.</returns>
        object RemoveItem(CacheParam source, CoreAbsCacheKey key);

        /// <summary>
        /// Deliver object data from the cache module. If the value is not found in cache, returns
        /// a fallback value by using defaultValueInit. If defaultValueInit returns a null value,
        /// it will not be cached.
        /// </summary>
        /// <typeparam name="T">Type of data being cached.</typeparam>
        /// <param name="source">Input paraneters for the cache.</param>
        /// <param name="key">Key by which the value is accessed.</param>
        /// <param name="defaultValueInit">Func which supplies fallback values.</param>
        /// <returns>Cached data value or the default value.</returns>
        T GetModuleData<T>(CacheParam source, string key, Func<T> defaultValueInit = null);
    }
}
