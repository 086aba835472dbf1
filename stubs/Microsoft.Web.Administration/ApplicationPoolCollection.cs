// Stand-in for Microsoft.Web.Administration (not served by any registry here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// The application pools of system.applicationHost/applicationPools.
    /// </summary>
    public sealed class ApplicationPoolCollection : IEnumerable<ApplicationPool>
    {
        private readonly ConfigurationElement _pools;

        internal ApplicationPoolCollection(ConfigurationElement pools)
        {
            _pools = pools;
        }

        /// <summary>
        /// The pool of that name (compared without regard to case), or null.
        /// </summary>
        public ApplicationPool this[string name]
        {
            get
            {
                return this.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        public IEnumerator<ApplicationPool> GetEnumerator()
        {
            return _pools.GetCollection()
                .Where(e => e.Element.Name.LocalName == "add")
                .Select(e => new ApplicationPool(e))
                .GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
