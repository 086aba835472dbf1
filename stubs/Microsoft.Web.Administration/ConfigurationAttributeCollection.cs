// Stand-in for Microsoft.Web.Administration (not served by any registry here).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// The attributes of a configuration element.
    /// </summary>
    public sealed class ConfigurationAttributeCollection : IEnumerable<ConfigurationAttribute>
    {
        private readonly List<ConfigurationAttribute> _attributes;

        internal ConfigurationAttributeCollection(IEnumerable<ConfigurationAttribute> attributes)
        {
            _attributes = attributes.ToList();
        }

        /// <summary>
        /// The attribute of that name, or null when the element has none.
        /// </summary>
        public ConfigurationAttribute this[string name]
        {
            get { return _attributes.FirstOrDefault(a => a.Name == name); }
        }

        public IEnumerator<ConfigurationAttribute> GetEnumerator()
        {
            return _attributes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
