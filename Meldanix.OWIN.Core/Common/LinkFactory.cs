/*
 * Resolves URI templates into Link objects. The base URI and the template are joined, route values
 * are bound one variable at a time through the Resta resolver, and the link is marked templated
 * when any template variable was left without a value. Curie links are built the same way, with a
 * fixed "curies" rel and a name.
 */
using System.Linq;
using System.Net.Http;
using System.Web.Http.Routing;
using Resta.UriTemplates;

namespace Meldanix.OWIN.Core.Common
{
    public class LinkFactory
    {
        public static Link Create(string baseUri, string relReference, string template, object routeValues = null)
        {
            return Create(baseUri, new Rel(relReference), template, routeValues);
        }

        public static Link Create(string baseUri, Rel rel, string template, object routeValues = null)
        {
            // The two parts are joined by plain concatenation, so any separator must already be
            // present in one of them.
            var templateToResolve = new UriTemplate(baseUri + template);
            var routeValuesDictionary = new HttpRouteValueDictionary(routeValues);
            var resolver = templateToResolve.GetResolver();

            foreach (var routeValue in routeValuesDictionary)
            {
                resolver.Bind(routeValue.Key, routeValue.Value);
            }

            // System.Uri parses the resolved text, so when the base is empty, as it is for curies,
            // the template must itself form an absolute URI.
            var href = new System.Uri(resolver.ResolveTemplate().ToString());
            // For template "orders/{id}", route values new { id = "5" } give false, while no route
            // values give true.
            var templated = templateToResolve.Variables.Any(v => !routeValuesDictionary.ContainsKey(v.Name));

            return new Link
            {
                Href = href,
                Rel = rel,
                Templated = templated
            };
        }

        public static Link Curie(string baseUri, string name, string template)
        {
            var link = Create(baseUri, new Rel("curies"), template);
            link.Name = name;
            return link;
        }
    }

    internal static class LinkFactoryExtensions
    {
        /// <summary>
        /// Accepts only strings or null, string sequences and string dictionaries. Numeric route
        /// values such as new { id = 5 } throw UriTemplateException, so they must be passed as
        /// strings.
        /// </summary>
        internal static void Bind(this UriTemplateResolver resolver, string key, object value)
        {
            var stringValue = value as string;
            if (stringValue != null || value == null)
            {
                resolver.Bind(key, stringValue);
                return;
            }

            var enumerableValue = value as System.Collections.Generic.IEnumerable<string>;
            if (enumerableValue != null)
            {
                resolver.Bind(key, enumerableValue);
                return;
            }

            var dictValue = value as System.Collections.Generic.IDictionary<string, string>;
            if (dictValue == null)
            {
                throw new UriTemplateException(string.Format("Invalid value type of variable \"{0}\". Expected: string or IEnumerable<string> or IDictionary<string, string>.", value.GetType()));
            }
            resolver.Bind(key, dictValue);
        }
    }
}
