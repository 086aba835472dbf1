// Stand-in for Microsoft.Web.Administration (not served by any registry here).
using System.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// A site and its applications.
    /// </summary>
    public sealed class Site
    {
        private readonly ConfigurationElement _site;

        internal Site(ConfigurationElement site)
        {
            _site = site;
        }

        public string Name
        {
            get { return _site.GetAttributeValue("name") as string; }
        }

        /// <summary>
        /// The site's applications; one without an applicationPool attribute runs in the pool of
        /// the site's applicationDefaults.
        /// </summary>
        public ApplicationCollection Applications
        {
            get
            {
                string defaultPool = _site.GetChildElement("applicationDefaults")?.GetAttributeValue("applicationPool") as string;
                return new ApplicationCollection(_site.GetCollection()
                    .Where(e => e.Element.Name.LocalName == "application")
                    .Select(e => new Application(
                        e,
                        e.GetAttributeValue("applicationPool") as string ?? defaultPool)));
            }
        }
    }
}
