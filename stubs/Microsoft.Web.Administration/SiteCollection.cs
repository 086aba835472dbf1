// Stand-in for Microsoft.Web.Administration (not served by any registry here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// The sites of system.applicationHost/sites.
    /// </summary>
    public sealed class SiteCollection : IEnumerable<Site>
    {
        private readonly ConfigurationElement _sites;

        internal SiteCollection(ConfigurationElement sites)
        {
            _sites = sites;
        }

        /// <summary>
        /// The site of that name (compared without regard to case), or null.
        /// </summary>
        public Site this[string name]
        {
            get
            {
                ConfigurationElement site = _sites.GetCollection().FirstOrDefault(e =>
                    e.Element.Name.LocalName == "site" &&
                    string.Equals(e.GetAttributeValue("name") as string, name, StringComparison.OrdinalIgnoreCase));
                return site == null ? null : new Site(site);
            }
        }

        public IEnumerator<Site> GetEnumerator()
        {
            return _sites.GetCollection()
                .Where(e => e.Element.Name.LocalName == "site")
                .Select(e => new Site(e))
                .GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
