/*
 * Serializes Representation objects as HAL JSON. The formatter converts a representation into a
 * HalObject dictionary and lets the JSON base class write it. The conversion walks the
 * representation's own public properties and sends nested representations and collections into an
 * EmbeddedRelContainer, plain values into properties, and links into a _links table grouped by
 * rel. One HashSet of curie links is shared down the whole recursion, so each curie found at any
 * depth is written once, on the root object only. The file also holds Web API configuration
 * helpers for CORS and tracing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Owin.Logging;

namespace Meldanix.OWIN.Core.Common
{
    /// <summary>
    /// Collects the _embedded section for one HalObject, keyed by rel string; each key holds either
    /// one HalObject or a List&lt;HalObject&gt;. The curie set belongs to the caller, so nested
    /// conversions record their curies in the root's set.
    /// </summary>
    internal class EmbeddedRelContainer
    {
        private readonly HashSet<Link> _curies;
        private readonly Dictionary<string, object> _rels = new Dictionary<string, object>();

        public EmbeddedRelContainer(HashSet<Link> curies)
        {
            _curies = curies;
        }

        public void AddCollection(Rel rel, IEnumerable<Representation> reps)
        {
            var key = rel.ToString();

            // Seeding an empty list makes a collection's key appear even when it has no items.
            // Items under that key, which EmbeddedCollection.Add has given the collection's rel,
            // are then appended to the list rather than stored singly.
            if (!_rels.ContainsKey(key))
            {
                _rels.Add(key, new List<HalObject>());
            }

            reps.ForEach(AddRepresentation);
        }

        public void AddRepresentation(Representation rep)
        {
            // Passing the shared curie set marks this as a nested conversion, so the child does
            // not write its own curies entry.
            var halObj = HalFormatter.ToHalObject(rep, _curies);
            Guard.Assert(halObj != null);

            // An embedded representation must have a Rel, because its ToString becomes the key.
            var key = rep.Rel.ToString();

            object value;

            // The first single item under a key is stored bare. A second item under the same key
            // turns it into a list of two, so two properties with rel "ex:item" end up as an
            // array.
            if (!_rels.TryGetValue(key, out value))
            {
                _rels.Add(key, halObj);
                return;
            }

            var halObjs = value as List<HalObject>;

            if (halObjs != null)
            {
                halObjs.Add(halObj);
                return;
            }

            var existing = value as HalObject;
            Guard.Assert(existing != null);

            _rels[key] = new List<HalObject> { existing, halObj };
        }

        public bool Any()
        {
            return _rels.Count > 0;
        }

        public IDictionary<string, object> Rels
        {
            get
            {
                return this._rels;
            }
        }
    }

    internal static class HalFormatter
    {
        internal static HalObject ToHalObject(Representation representation, HashSet<Link> curies = null)
        {
            if (representation == null)
            {
                throw new ArgumentNullException(nameof(representation), "Representation cannot be null.");
            }

            // A null curie set marks the top-level call, and only that call writes the curies
            // link.
            bool isOriginal = (curies == null);
            curies = curies ?? new HashSet<Link>();
            var embedContainer = new EmbeddedRelContainer(curies);
            var jsonObj = new HalObject();


            // DeclaredOnly limits the walk to properties declared on the runtime type itself.
            // Base-class members such as Links and Rel are therefore not copied as data, and
            // neither are properties inherited from intermediate subclasses.
            foreach (var prop in representation.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {

                if (prop.Is<Representation>())
                {
                    var propValue = prop.Get<Representation>(representation);

                    if (propValue != null)
                    {
                        trackCurie(curies, propValue);
                        embedContainer.AddRepresentation(propValue);
                    }
                }
                else if (prop.Is<IEnumerable<Representation>>())
                {
                    var propValue = prop.Get<IEnumerable<Representation>>(representation);

                    if (propValue != null)
                    {
                        // A collection property must also implement IRelation, as
                        // EmbeddedCollection does, or this cast throws InvalidCastException.
                        IRelation rel = (IRelation)propValue;
                        embedContainer.AddCollection(rel.Rel, propValue);
                        trackCurie(curies, rel);
                    }
                }
                else
                {
                    // just add it to the dictionary
                    var propValue = prop.GetValue(representation);

                    if (propValue != null)
                    {
                        jsonObj.AddProperty(prop.Name, propValue);
                    }
                }
            }

            foreach (var link in representation.Links)
            {
                trackCurie(curies, link);
            }

            // Every link needs a Rel, since the table keys come from Rel.ToString.
            var linkTable = representation.Links.ToHalRels();

            // The curies entry holds the values of the curie table rather than the table itself,
            // so it serializes as a JSON array. Duplicate curies were already merged by Link
            // equality in the HashSet.
            if (isOriginal && curies.Count > 0)
            {
                // Only add the curies for the original representation.
                linkTable["curies"] = curies.ToHalRels().Values;
            }

            // Empty _links and _embedded sections are left out. Both are set after the property
            // loop, so they replace any data property that has the same key.
            if (linkTable.Any())
            {
                jsonObj.SetLinks(linkTable);
            }

            if (embedContainer.Any())
            {
                jsonObj.SetEmbedded(embedContainer.Rels);
            }

            return jsonObj;
        }

        private static void trackCurie(HashSet<Link> curies, IRelation relContainer)
        {
            var curieLink = relContainer.Rel.Curie;

            if (curieLink != null) { curies.Add(curieLink); }
        }
    }

    /// <summary>
    /// Write-only formatter for application/hal+json. It accepts only types that pass the
    /// Representation check, never reads request bodies, and names properties through the
    /// camel-case resolver.
    /// </summary>
    public class HalJsonMediaTypeFormatter : JsonMediaTypeFormatter
    {
        public HalJsonMediaTypeFormatter()
        {
            SupportedMediaTypes.Add(new MediaTypeWithQualityHeaderValue("application/hal+json"));

            SerializerSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
            SerializerSettings.Formatting = Newtonsoft.Json.Formatting.Indented;
            SerializerSettings.ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver();
        }

        public override bool CanReadType(Type type)
        {
            return false;
        }

        public override bool CanWriteType(Type type)
        {
            return type.Is<Representation>();
        }

        /// <summary>
        /// Replaces the representation with its HalObject before delegating, and sets the response
        /// content type to application/hal+json whatever media type was negotiated.
        /// </summary>
        public override Task WriteToStreamAsync(Type type, object value, System.IO.Stream writeStream, HttpContent content, System.Net.TransportContext transportContext, CancellationToken cancellationToken)
        {
            var rep = (value as Representation);

            if (rep == null)
            {
                throw new ArgumentNullException("Value is null, or not a Representation");
            }
            HalObject halObj = HalFormatter.ToHalObject(rep);
            content.Headers.ContentType.MediaType = "application/hal+json";
           

            return base.WriteToStreamAsync(type, halObj, writeStream, content, transportContext, cancellationToken);
        }
    }

    internal class HalObject : Dictionary<string, object>
    {
        internal void SetLinks(IDictionary<string, object> halLinks)
        {
            this[linksLabel] = halLinks;
        }

        public void SetEmbedded(IDictionary<string, object> embed)
        {
            this[embeddedLabel] = embed;
        }

        public void AddProperty(string name, object prop)
        {
            this[name] = prop;
        }

        private const string linksLabel = "_links";
        private const string embeddedLabel = "_embedded";
    }

    internal static class HalRelExtensions
    {
        /// <summary>
        /// Groups links by Rel equality and formats each group. One self link and two order links
        /// give {"self": {...}, "ex:orders": [{...}, {...}]}.
        /// </summary>
        public static IDictionary<string, object> ToHalRels(this IEnumerable<Link> links)
        {
            return links.toHalRels(toHalLink);
        }

        /// <summary>
        /// Only href is always written; templated appears only when true, and name only when it is
        /// non-empty.
        /// </summary>
        private static object toHalLink(Link link)
        {
            var hal = new Dictionary<string, object>();

            hal["href"] = link.Href;

            if (link.Templated)
            {
                hal["templated"] = true;
            }

            if (!String.IsNullOrEmpty(link.Name))
            {
                hal["name"] = link.Name;
            }

            return hal;
        }

        private static IDictionary<string, object> toHalRels<T>(this IEnumerable<T> relContainers, Func<T, object> formatter) where T : IRelation
        {
            var table = new Dictionary<string, object>();
            var groups = relContainers.Safe().GroupBy(rc => rc.Rel);

            foreach (var group in groups)
            {
                var key = group.Key.ToString();

                // A group with one member becomes a single object. A larger group becomes a lazily
                // evaluated sequence that serializes as an array.
                table[key] = group.HasSingleItem()
                                ? group.single(formatter)
                                : group.list(formatter);
            }

            return table;
        }

        private static object single<T>(this IEnumerable<T> relations, Func<T, object> formatter) where T : IRelation
        {
            return formatter(relations.Single());
        }

        private static object list<T>(this IEnumerable<T> relations, Func<T, object> formatter) where T : IRelation
        {
            return relations.Select(formatter);
        }
    }

    public static class HttpConfigExtensions
    {
        /// <summary>
        /// Builds a Web API EnableCorsAttribute whose origins are the policy's origins joined by
        /// commas, so "a" and "b" become "a,b". The optional initializer can adjust the attribute
        /// before it is registered on the configuration.
        /// </summary>
        public static void EnableCors(this System.Web.Http.HttpConfiguration httpConfiguration, ICorsPolicy corsPolicy, string headers, string methods, Action<System.Web.Http.Cors.EnableCorsAttribute> initializer)
        {
            if (httpConfiguration == null)
            {
                throw new ArgumentNullException("httpConfiguration");
            }

            if (corsPolicy == null)
            {
                throw new ArgumentNullException("corsPolicy");
            }

            var cors = new System.Web.Http.Cors.EnableCorsAttribute(string.Join(",", corsPolicy.AllowedOrigins), headers, methods);

            if (initializer != null)
            {
                initializer(cors);
            }

            System.Web.Http.CorsHttpConfigurationExtensions.EnableCors(httpConfiguration, cors);
        }

        public static void SetTraceWriter(this System.Web.Http.HttpConfiguration httpConfiguration, Microsoft.Owin.Logging.ILoggerFactory loggerFactory)
        {
            if (httpConfiguration == null)
            {
                throw new System.ArgumentNullException("httpConfiguration");
            }

            if (loggerFactory == null)
            {
                throw new System.ArgumentNullException("loggerFactory");
            }

            var tracingLog = loggerFactory.Create("Meldanix.WebApi.Configuration.HttpConfigExtensions");

            // TraceWriter replaces the configured ITraceWriter only when the logger named here
            // reports Verbose as enabled; otherwise Web API tracing is left as it was.
            if (tracingLog.IsEnabled(System.Diagnostics.TraceEventType.Verbose))
            {
                var traceWriter = new TraceWriter(loggerFactory);
                httpConfiguration.Services.Replace(typeof(System.Web.Http.Tracing.ITraceWriter), traceWriter);
            }
        }
    }
}
