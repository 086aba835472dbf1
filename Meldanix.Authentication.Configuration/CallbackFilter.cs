using Meldanix.Authentication.Configuration.Validators;
using System;
using System.Collections.Generic;
using System.Configuration;

namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// Defines a collection of callback filter elements.
    /// </summary>
    public class CallbackFilter : ConfigurationElementCollection, ICallbackFilter
    {
        // propertySets
        private const string mode = "mode";

        // Fields
        private List<Uri> _callbackWhitelist;

        // Properties
        [ConfigurationProperty(mode, DefaultValue = FilterMode.Whitelist)]
        [EnumValidator(typeof(FilterMode))]
        public FilterMode Mode
        {
            get { return (FilterMode)base[mode]; }
            set { base[mode] = value; }
        }

        /// <summary>
        /// Gets a filter list of Well Formed URIs from the configuration.
        /// </summary>
        public List<Uri> FilterUris
        {
            get
            {
                if (this._callbackWhitelist == null)
                {
                    // The list is built once from the configured entries. Entries that cannot be
                    // parsed as a URI are silently dropped, and relative URIs are kept.
                    this._callbackWhitelist = new List<Uri>(this.Count);
                    foreach (UrlElement element in this)
                    {
                        Uri parsedUri;
                        if (Uri.TryCreate(element.Url, UriKind.RelativeOrAbsolute, out parsedUri))
                        {
                            this._callbackWhitelist.Add(parsedUri);
                        }
                    }
                }
                return this._callbackWhitelist;
            }
        }

        // Methods
        protected override ConfigurationElement CreateNewElement()
        {
            return new UrlElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // The URL string is the element key, so duplicate URLs collapse into one entry.
            return (element as UrlElement).Url;
        }

        public new UrlElement this[string name]
        {
            get { return (this.BaseGet(name) as UrlElement); }
        }

        /// <summary>
        /// Adds the specified URL.
        /// </summary>
        /// <param name="url">The URL to add.</param>
        /// <returns>
        /// True if the URL was added.  False if the URL was already present.
        /// </returns>
        public bool Add(string url)
        {
            // Adds only when the URL is not already a key; false means the URL was already
            // present.
            if (this.BaseGet(url) == null)
            {
                UrlElement urlElement = new UrlElement()
                {
                    Url = url
                };
                this.BaseAdd(urlElement);
                // Touching FilterUris here builds the cache if needed and keeps it in step with
                // the new entry. new Uri throws on malformed input, whereas the configured entries
                // use TryCreate.
                this.FilterUris.Add(new Uri(url));
                return true;
            }
            return false;
        }
    }
}
