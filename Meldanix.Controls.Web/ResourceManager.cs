/*
 * Loads files embedded in this assembly as manifest resources and caches the text of HTML
 * resources for the whole process. GetHTMLResource looks up a name in the cache of the single
 * lazily created instance. On a miss it reads the whole resource through GetResourceStream and
 * stores it. A caller of GetResourceStream gets a raw stream that it must dispose.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Meldanix.Controls.Web
{
    internal class ResourceManager
    {
        #region 'private variables'

        /// <summary>
        /// ExecutionAndPublication ensures the instance is created only once, even when several
        /// threads request it first at the same time.
        /// </summary>
        private static readonly Lazy<ResourceManager> _lazy = new Lazy<ResourceManager>(() => new ResourceManager(), LazyThreadSafetyMode.ExecutionAndPublication);

        private ConcurrentDictionary<string, string> HTMLResources;

        #endregion

        #region 'private properties'

        private static ResourceManager Instance { get { return _lazy.Value; } }

        #endregion

        #region 'private methods'

        private ResourceManager()
        {
            HTMLResources = new ConcurrentDictionary<string, string>();
        }

        private static string GetResourceString(string fileName)
        {
            string content = string.Empty;

            using (Stream stream = GetResourceStream(fileName))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    content = reader.ReadToEnd();
                }
            }

            return content;
        }

        #endregion

        #region 'internal methods'

        internal static string GetHTMLResource(string fileName)
        {
            ConcurrentDictionary<string, string> resources = Instance.HTMLResources;
            string content = null;

            // When two threads miss at once, both read the resource. TryAdd keeps whichever string
            // arrives first, and each caller returns the text it read.
            if (!resources.TryGetValue(fileName, out content))
            {
                content = GetResourceString(fileName);
                resources.TryAdd(fileName, content);
            }

            return content;
        }

        internal static Stream GetResourceStream(string fileName)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            // The name must match a manifest resource name exactly; otherwise an ArgumentException
            // is thrown.
            if (assembly.GetManifestResourceNames().Contains(fileName))
                return assembly.GetManifestResourceStream(fileName);
            else
                throw new ArgumentException(String.Format("Requested Resource:[{0}] Not Found", fileName));
        }

        #endregion
    }
}
