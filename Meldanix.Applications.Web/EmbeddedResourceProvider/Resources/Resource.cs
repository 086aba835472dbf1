/*
 * Base for a script or stylesheet reference that renders either an inline block wrapped in the
 * subclass's start and end tags, or a single element whose URL it builds. The URL comes from one
 * of three sources, in this order: an explicit path with a version query, the WebResource.axd URL
 * of the embedded resource, or a debug route built from the file name. Subclasses supply only the
 * tags and the element format.
 */
using System;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web;

namespace Meldanix.Applications.Web.EmbeddedResourceProvider.Resources
{
    /// <summary>
    /// Base class for fascilitating rendering of SRC and HREF to embedded resources
    /// i.e. Observe.js, Observe.css, etc.
    /// </summary>
    public abstract class Resource
    {
        public string NameSpace { get; set; }

        internal Type AssemblyType { get; set; }

        internal string SpecifiedPath { get; set; }

        /// <summary>
        /// Embedded resource path to mark as javascript/css
        /// </summary>
        internal string webResource { get; set; }

        /// <summary>
        /// Id attribute of the script tag
        /// </summary>
        internal string Id { get; set; }

        /// <summary>
        /// Inner content of javascript/stylesheet
        /// </summary>
        internal string InnerText { get; set; }

        internal bool HasInnerText
        {
            get
            {
                return InnerText.IsNotNullOrEmpty();
            }
        }

        /// <summary>
        /// Without routing the file name goes into the query string after the folder; with routing
        /// it is the last path segment.
        /// </summary>
        private const string PATH_FORMATTER_WITHOUT_ROUTING = "{0}/{1}/{2}/?{3}";
        private const string PATH_FORMATTER_WITH_ROUTING = "{0}/{1}/{2}/{3}";

        /// <summary>
        /// Captures the trailing file name, e.g. "DataAccess.js" from
        /// "Meldanix.Web.Resources.Scripts.DataAccess.js", since the character class excludes dots;
        /// matching ignores case.
        /// </summary>
        private static Regex _fileNameRegularExpression = new Regex(@"([\w-]*[.](js|css))$", RegexOptions.IgnoreCase);

        protected abstract string GetStartTag();
        protected abstract string GetEndTag();

        protected abstract string GetFormatter(ResourceConfiguration configuration);

        /// <summary>
        /// An explicit NameSpace wins; otherwise the simple name of AssemblyType's assembly is
        /// used; null when neither is set.
        /// </summary>
        private string _nameSpace
        {
            get
            {
                string nameSpace = null;

                if(this.NameSpace.IsNotNullOrEmpty())
                {
                    nameSpace = NameSpace;
                } else if(AssemblyType != null)
                {
                    nameSpace = AssemblyType.Assembly.GetName().Name;
                }

                return nameSpace;
            }
        }

        /// <summary>
        /// One shared Page serves only to reach ClientScript.GetWebResourceUrl.
        /// </summary>
        private static readonly Page _page = new Page();

        protected static string GetResourceUrl(Resource resource, ResourceConfiguration configuration)
        {
            string path;
            
            // A SpecifiedPath, set by IncludeUrl, bypasses both embedded-resource modes.
            if (resource.SpecifiedPath != null)
            {
                path = string.Format("{0}?v={1}", resource.SpecifiedPath.ToString(), WebClientConfig.Instance.Version);
            }
            else if (configuration.UseWebResourceAxdPath)
            {
                path = GetWebResourceAxdPath(resource);
            }
            else
            {
                path = GetWebResourceDebugPath(resource, configuration);
            }

            return path;
        }

        private static string GetWebResourceDebugPath(Resource script, ResourceConfiguration configuration)
        {
            // The debug path needs webResource to end in a .js or .css file name; anything else
            // throws an ArgumentException.
            var m = _fileNameRegularExpression.Match(script.webResource);
            if (!m.Success)
            {
                throw new ArgumentException("Invalid resource filename");
            }

            // This is the filename only
            var v = m.Value;

            // Route URL to resource (debugging only)
            var url = string.Format(configuration.IsUnmanagedUrlRoutingConfigured ? PATH_FORMATTER_WITH_ROUTING : PATH_FORMATTER_WITHOUT_ROUTING,
                configuration.ApplicationPath, configuration.RootPath, script._nameSpace, v);

            // E.g. ApplicationPath "/app", RootPath "EmbeddedResources", namespace "Meldanix.Web"
            // and file "DataAccess.js" give "/app/EmbeddedResources/Meldanix.Web/DataAccess.js"
            // with routing, or "/app/EmbeddedResources/Meldanix.Web/?DataAccess.js" without.
            return VirtualPathUtility.ToAbsolute(url);
        }

        private static string GetWebResourceAxdPath(Resource script)
        {
            // The URL is HTML-attribute encoded because it is written straight into a src or href
            // attribute.
            return HttpUtility.HtmlAttributeEncode(_page.ClientScript.GetWebResourceUrl(script.AssemblyType, script.webResource));
        }


        internal string GetResourceUrl(ResourceConfiguration configuration)
        {
            return GetResourceUrl(this, configuration);
        }

        internal virtual void Render(Action<string> writeToBuffer, ResourceConfiguration configuration)
        {
            // Inline text takes precedence over any path, so a resource with both renders only its
            // text.
            if(HasInnerText)
            {
                writeToBuffer(GetStartTag());
                writeToBuffer(InnerText);
                writeToBuffer(GetEndTag());
                writeToBuffer(Environment.NewLine);
            }
            else
            {
                writeToBuffer(GetFormatter(configuration));
                writeToBuffer(Environment.NewLine);
            }
        }
        
    }
}
