/*
 * An element holding a single url attribute, and a collection of such elements keyed by the URL
 * itself. The collection offers lookup by URL and an add that skips URLs already present.
 */
using System.Configuration;

namespace Meldanix.Authentication.Configuration
{
    public class UrlElement : ConfigurationElement, IUrlLocator
    {
        private const string url = "url";
        [ConfigurationProperty(url)]
        public string Url
        {
            get
            {
                return this[url] as string;
            }

            set
            {
                this[url] = value;
            }
        }
    }

    public class UrlElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new UrlElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // The URL doubles as the key, so two entries with the same URL cannot both be held.
            return ((UrlElement)element).Url;
        }

        public UrlElement this[string name]
        {
            get
            {
                // Returns null when no element has this URL.
                return this.BaseGet(name) as UrlElement;
            }
        }

        public bool Add(string url)
        {
            // Returns false and leaves the collection unchanged when the URL is already present.
            // Otherwise it adds a new element and returns true.
            if (BaseGet(url) == null)
            {
                BaseAdd(new UrlElement() { Url = url });
                return true;
            }

            return false;
        }
    }
}
