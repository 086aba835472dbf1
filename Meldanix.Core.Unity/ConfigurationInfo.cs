/*
 * Holds configuration items, connections, system properties and a shared cache, plus a version
 * read once from the core assembly when the type is first used. Disposing releases the cache once.
 */
using System;
using System.Reflection;
using Meldanix.Unity;
using Version = System.Version;

namespace Meldanix.Core.Unity
{
    internal class ConfigurationInfo : IDisposable
    {
        internal static System.Version Version;
        internal ConfigurationItemCollection ConfigurationItems;
        internal ConnectionStringCollection Connections;
        internal SystemProperties SystemProperties;
        internal Cache PublicGlobalCache = new Cache();
        private bool _isDisposed = false;

        static ConfigurationInfo()
        {
            // A reflection-only load reads the version metadata without running any of the
            // assembly's code.
            var a = Assembly.ReflectionOnlyLoad("Meldanix.Core");
            Version = a.GetName().Version;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing, so the cache is disposed at most
            // once.
            if (!_isDisposed)
            {
                // make a final call to the persistent memory cache, if any
                if (PublicGlobalCache != null)
                {
                    PublicGlobalCache.Dispose();
                }

                _isDisposed = true;
            }
        }
    }
}
