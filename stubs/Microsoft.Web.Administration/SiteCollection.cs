// Stand-in for Microsoft.Web.Administration (not served by any registry here).
using System;
using System.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// The sites of system.applicationHost/sites.
    /// </summary>
    public sealed class SiteCollection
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
    }
}
