using Meldanix.Applications.Web.EmbeddedResourceProvider.Resources;
using Meldanix.Applications.Web.EmbeddedResourceProvider.WebControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Web.Routing;
using System.Web.UI;
using System.Web.UI.WebControls;
using Style = Meldanix.Applications.Web.EmbeddedResourceProvider.Resources.Style;

namespace Meldanix.Applications.Web.EmbeddedResourceProvider
{
    /// <summary>
    /// This class manages the references to embedded resources
    /// such as javascript and css links.
    /// </summary>
    public sealed class EmbeddedResourceManager
    {
        internal const string RESOURCE_ROOT_PATH = "EmbeddedResources";

        private readonly Meldanix.Applications.Web.EmbeddedResourceProvider.Resources.ResourceConfiguration _resourceConfiguration;

        /// <summary>
        /// Key used to retrieve an "EmbeddedResourceManager" instance from the HttpContext Items collection
        /// </summary>
        private static readonly string _sessionItemKey = "EmbeddedResourceManager";

        /// <summary>
        /// PreApplicationStart is only fired once per AppDomain which makes it perfect for something like 
        /// an application/environment signature
        /// </summary>
        private static bool _preApplicationStartFired = false;

        /// <summary>
        /// If true resources will be referenced through the debug resource routes.
        /// If false resources will returned as href/src links to 
        /// WebResource.axd
        /// </summary>
        public static bool DebugEnabled = false;

        /// <summary>
        /// Ensures the following values are only evaluated once for the liftime of the application
        /// IsUnmanagedUrlRoutingConfigured
        /// </summary>
        private static readonly Lazy<bool> _lazyIsUnmanagedUrlRoutingConfigured = new Lazy<bool>(IsUnmanagedRoutingConfigured);

        public static bool LiveDebugging = false;

        internal EmbeddedResourceManager()
        {
            // Captures the application path and the routing and debug flags once, so every
            // resource this instance renders is built from the same settings.
            _resourceConfiguration = new ResourceConfiguration()
            {
                ApplicationPath = HttpContext.Current.Request.ApplicationPath,
                IsUnmanagedUrlRoutingConfigured = isUnmanagedUrlRoutingConfigured,
                UseWebResourceAxdPath = !DebugEnabled,
                RootPath = RESOURCE_ROOT_PATH
            };

            // Scripts and styles share one configuration object, so both collections resolve URLs
            // the same way.
            _scripts = new ResourceCollection<Script>(_resourceConfiguration);
            _styles = new ResourceCollection<Style>(_resourceConfiguration);
        }

        internal static bool isUnmanagedUrlRoutingConfigured
        {
            get
            {
                return _lazyIsUnmanagedUrlRoutingConfigured.Value;
            }
        }

        /// <summary>
        /// True when this control has been attached to the rendered control tree
        /// </summary>
        public bool IsBound { get; private set; }

        /// <summary>
        /// True when this control has been rendered to the output.
        /// Once this value is true further render calls
        /// write nothing.
        /// </summary>
        public bool IsRendered { get; private set; }

        private readonly List<string> _html = new List<string>();

        private readonly ResourceCollection<Script> _scripts;
        public ResourceCollection<Script> Scripts
        {
            get
            {
                return _scripts;
            }
        }

        private readonly ResourceCollection<Style> _styles;
        public ResourceCollection<Style> Styles
        {
            get
            {
                return _styles;
            }
        }

        /// <summary>
        /// Raw HTML is written after every style and script, in the order it was added.
        /// </summary>
        public EmbeddedResourceManager AddHtml(string html)
        {
            _html.Add(html);
            return this;
        }

        /// <summary>
        /// Styles are written before scripts; after the first call, later calls write nothing, even
        /// if resources were added in between.
        /// </summary>
        public void Render(HtmlTextWriter output)
        {
            if (!IsRendered)
            {
                RenderResources(resourceBlock =>
                {
                    output.Write(resourceBlock);
                });

                foreach (var htmlBlock in _html)
                {
                    output.WriteLine(htmlBlock);
                }

                IsRendered = true;
            }
        }


        /// <summary>
        /// Returns an empty string once the manager has been rendered, whether by this method or by
        /// Render.
        /// </summary>
        public string RenderToString()
        {
            var block = new StringBuilder();

            if (!IsRendered)
            {
                RenderResources(resourceBlock =>
                {
                    block.Append(resourceBlock);
                });

                foreach (var htmlBlock in this._html)
                {
                    block.AppendLine(htmlBlock);
                }

                IsRendered = true;
            }

            return block.ToString();
        }

        /// <summary>
        /// Builds a throwaway Script only to reuse its URL logic; nothing is added to the Scripts
        /// collection.
        /// </summary>
        public string GetEmbeddedResourceUrl<T>(string webResource)
        {
            return new Script()
            {
                AssemblyType = typeof(T),
                webResource = webResource,
            }.GetResourceUrl(_resourceConfiguration);
        }

        private void RenderResources(Action<string> writeBuffer)
        {
            Styles.Write(writeBuffer);
            Scripts.Write(writeBuffer);
        }

        /// <summary>
        /// Marks the manager bound only when the caller is a provider control or when a
        /// GenericControl could be injected into the header.
        /// </summary>
        public EmbeddedResourceManager Bind(Control control)
        {
            // Repeat calls after binding do nothing, so the header gets at most one injected
            // control per manager.
            if (IsBound == false)
            {
                if (control is EmbeddedResourceProviderControl)
                {
                    IsBound = true;
                }
                else
                {
                    bool existingControlFound = false;

                    // Pages without a runat=server head have a null Header and skip this search.
                    if (control.Page.Header != null)
                    {
                        foreach (Control child in control.Page.Header.Controls)
                        {
                            if (typeof(EmbeddedResourceProviderControl).IsAssignableFrom(child.GetType()))
                            {
                                existingControlFound = true;
                                break;
                            }
                        }
                    }

                    // If the provider control wasn't in the header, look through the page's controls
                    if (existingControlFound == false)
                    {
                        // Only direct children of the page are searched; a provider control nested
                        // deeper is not found here.
                        foreach (Control child in control.Page.Controls)
                        {
                            if (typeof(EmbeddedResourceProviderControl).IsAssignableFrom(child.GetType()))
                            {
                                existingControlFound = true;
                                break;
                            }
                        }
                    }

                    // If the provider control wasn't found, try to inject it into the header
                    if (existingControlFound == false && control.Page.Header != null && !control.Page.Header.Controls.IsReadOnly)
                    {
                        // Inserted at index 0 so the resources render ahead of the other header
                        // content.
                        control.Page.Header.Controls.AddAt(0, new GenericControl(this));
                        IsBound = true;
                    }
                }
            }

            return this;
        }
        /// <summary>
        /// Returns true if the URL routing module has been configured to run for unmanaged requests
        /// and false otherwise.
        /// </summary>
        /// <returns>ASP.NET web forms and custom routes share the the same URL route module
        /// which can have false positives. This method also checks if the modules name and event type 
        /// are consistent with UrlRoutingModule-4.0.
        /// </returns>
        private static bool IsUnmanagedRoutingConfigured()
        {

            var isConfigured = false;
            var routingModule = "UrlRoutingModule-4.0";

            // The module key alone can be a false positive, so the module's precondition is read
            // as well.
            if (HttpContext.Current.ApplicationInstance.Modules.AllKeys.Contains(routingModule))
            {
                // Reads private HttpApplication fields through reflection; a framework without
                // that field (Mono) leaves the value false.
                var moduleInfo = typeof(HttpApplication)
                    .GetField("_moduleConfigInfo", BindingFlags.Static | BindingFlags.NonPublic)
                    ?.GetValue(HttpContext.Current.ApplicationInstance) as IEnumerable<object>;

                foreach (var info in moduleInfo ?? Enumerable.Empty<object>())
                {
                    var name = (String)info.GetType().GetField("_name", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(info);
                    var precondition = (String)info.GetType().GetField("_precondition", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(info);

                    // An empty precondition means the module also runs for unmanaged requests; a
                    // value such as managedHandler fails this check.
                    if (name.Equals(routingModule, StringComparison.InvariantCultureIgnoreCase) && precondition.Equals(string.Empty, StringComparison.InvariantCultureIgnoreCase))
                    {
                        isConfigured = true;
                        break;
                    }
                }
            }
            return isConfigured;
        }

        /// <summary>
        /// One manager per request: it is stored in HttpContext.Items, not in session, and is
        /// created on first use.
        /// </summary>
        public static EmbeddedResourceManager GetEmbeddedResourceManager(HttpContext context)
        {
            var em = context.Items[_sessionItemKey] as EmbeddedResourceManager;

            if (em == null)
            {
                em = new EmbeddedResourceManager();
                context.Items[_sessionItemKey] = em;
            }

            return em;
        }

        /// <summary>
        /// The next GetEmbeddedResourceManager call on this context creates a fresh, unrendered
        /// manager.
        /// </summary>
        public static void ResetEmbeddedResourceManager(HttpContext context)
        {
            context.Items.Remove(_sessionItemKey);
        }

        public static void PreApplicationStart()
        {

            // The flag is not locked, so the once-only guarantee depends on the caller running
            // once per AppDomain.
            if (!_preApplicationStartFired)
            {
                _preApplicationStartFired = true;
            }
        }

        private static void ConfigureRoutes()
        {
        }
    }
}
