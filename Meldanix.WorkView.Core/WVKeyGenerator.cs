using Meldanix.Data;
using FenteLor;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// A wrapper around the Legacy KeyGenerator class.
    /// </summary>
    class WVKeyGenerator : IKeyGenerator
    {
        /// <summary>
        /// Generate a new key
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dataSourceName"></param>
        /// <param name="keyName"></param>
        /// <returns>The new key</returns>
        public long GenerateKey<T>(string dataSourceName, string keyName) where T : DataObject, new()
        {
            // The call forwards straight to the static KeyGenerator, letting callers depend on
            // IKeyGenerator instead of the static class.
            return KeyGenerator.GenerateKey<T>(dataSourceName, keyName);
        }
    }
}
