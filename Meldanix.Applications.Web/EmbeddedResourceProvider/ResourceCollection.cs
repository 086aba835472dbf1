/*
 * Holds the scripts or styles of one page, keyed by string, and writes each one's markup on
 * demand. Include keys entries by embedded resource path, inline blocks get a fresh Guid key
 * unless one is given, and IncludeUrl keys by the path itself. Write hands every resource the same
 * configuration, so all URLs are built the same way.
 */
using Meldanix.Applications.Web.EmbeddedResourceProvider.Resources;
using System;
using System.Collections.Generic;

namespace Meldanix.Applications.Web.EmbeddedResourceProvider
{
    public class ResourceCollection<R> where R : Resource, new()
    {
        private readonly ResourceConfiguration _resourceConfiguration;
        private readonly Dictionary<string, R> _resources = new Dictionary<string, R>();

        public ResourceCollection(ResourceConfiguration _resourceConfiguration)
        {
            this._resourceConfiguration = _resourceConfiguration;
        }

        public ResourceCollection<R> Include<T>(string Id, string webResource)
        {
            var resource = new R()
            {
                Id = Id,
                webResource = webResource,
                AssemblyType = typeof(T)
            };

            // A second Include of the same resource path is ignored, keeping the first entry's Id
            // and assembly type.
            if (!_resources.ContainsKey(resource.webResource))
            {
                _resources.Add(resource.webResource, resource);
            }

            return this;
        }

        public ResourceCollection<R> Include<T>(string webResource)
        {
            return this.Include<T>(null, webResource);
        }

        public ResourceCollection<R> IncludeInnerText(string innerText, string key)
        {
            var resource = new R()
            {
                InnerText = innerText,
            };

            // Unlike Include, this uses Add, so reusing a key throws an ArgumentException.
            _resources.Add(key, resource);
            return this;
        }
        public ResourceCollection<R> IncludeInnerText(string innerText)
        {
            // A new Guid per call means every inline block is kept, even identical ones.
            return IncludeInnerText(innerText, Guid.NewGuid().ToString());
        }

        public ResourceCollection<R> IncludeUrl(string path)
        {
            var resource = new R()
            {
                SpecifiedPath = path,
            };
            _resources.Add(path.ToString(), resource);
            return this;
        }

        public ResourceCollection<R> Remove(string key)
        {
            // Removing a key that isn't present does nothing.
            if (_resources.ContainsKey(key))
            {
                _resources.Remove(key);
            }
            return this;
        }

        public ResourceCollection<R> Clear()
        {
            _resources.Clear();
            return this;
        }

        internal void Write(Action<string> writeBuffer)
        {
            foreach(var resource in _resources.Values)
            {
                resource.Render(writeBuffer, _resourceConfiguration);
            }
        }
    }
}
