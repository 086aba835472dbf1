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
