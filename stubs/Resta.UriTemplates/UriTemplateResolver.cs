// Stand-in for Resta.UriTemplates.UriTemplateResolver (Resta.UriTemplates is not served).
using System.Collections.Generic;
using System.Text;

namespace Resta.UriTemplates
{
    /// <summary>
    /// Collects variable values for one template and expands it; variables left unbound expand
    /// to nothing.
    /// </summary>
    public class UriTemplateResolver
    {
        private readonly UriTemplate _template;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public UriTemplateResolver(UriTemplate template)
        {
            _template = template;
        }

        public UriTemplateResolver Bind(string name, string value)
        {
            _values[name] = value;
            return this;
        }

        public UriTemplateResolver Bind(string name, IEnumerable<string> values)
        {
            _values[name] = values;
            return this;
        }

        public UriTemplateResolver Bind(string name, IDictionary<string, string> values)
        {
            _values[name] = values;
            return this;
        }

        /// <summary>
        /// In this stub, unbound variables expand to nothing. The library's ResolveTemplate keeps
        /// them as expressions in the returned template, so it can be resolved further.
        /// </summary>
        public UriTemplate ResolveTemplate()
        {
            var builder = new StringBuilder();
            foreach (var part in _template.Parts)
            {
                var expression = part as Expression;
                builder.Append(expression != null ? expression.Expand(_values) : (string)part);
            }

            return new UriTemplate(builder.ToString());
        }

        public string Resolve()
        {
            return ResolveTemplate().ToString();
        }
    }
}
