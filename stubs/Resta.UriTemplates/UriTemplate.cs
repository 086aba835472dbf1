// Stand-in for Resta.UriTemplates.UriTemplate (Resta.UriTemplates is not served).
using System.Collections.Generic;
using System.Linq;

namespace Resta.UriTemplates
{
    /// <summary>
    /// An RFC 6570 URI template: literal text and {expressions}, each an optional operator
    /// (+ # . / ; ? &amp;) and a comma-separated list of variables.
    /// </summary>
    public class UriTemplate
    {
        internal readonly List<object> Parts = new List<object>();

        public UriTemplate(string template)
        {
            Template = template ?? throw new UriTemplateException("Template is null.");
            var pos = 0;
            while (pos < template.Length)
            {
                var open = template.IndexOf('{', pos);
                if (open < 0)
                {
                    Parts.Add(template.Substring(pos));
                    break;
                }

                if (open > pos) Parts.Add(template.Substring(pos, open - pos));
                var close = template.IndexOf('}', open);
                if (close < 0) throw new UriTemplateException(string.Format("Unclosed expression at position {0}.", open));
                Parts.Add(Expression.Parse(template.Substring(open + 1, close - open - 1)));
                pos = close + 1;
            }
        }

        public string Template { get; private set; }

        public IEnumerable<VarSpec> Variables
        {
            get { return Parts.OfType<Expression>().SelectMany(e => e.Variables); }
        }

        public UriTemplateResolver GetResolver()
        {
            return new UriTemplateResolver(this);
        }

        public override string ToString()
        {
            return Template;
        }
    }
}
