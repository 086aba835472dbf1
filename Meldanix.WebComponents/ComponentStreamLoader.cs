namespace Meldanix.WebComponents
{
    using System.IO;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Linq;

    /// <summary>
    /// Class intended to abstract resource loading into a domain
    /// specific class, as defined by the client applications.
    /// </summary>
    public static class ComponentStreamLoader
    {
        /// <summary>
        /// The (current) version of webcomponents-lite.min.js.
        /// </summary>
        public static string WEB_COMPONENTS_POLYFILL_VERSION = "0.7.24";

        /// <summary>
        /// The (current) version of WorkView Mobile's web-components (including WorkViewApi).
        /// </summary>
        public static string WORKVIEW_MOBILE_COMPONENTS_VERSION = "2.0.5";

        /// <summary>
        /// The (current) version of WorkView Mobile's WorkViewApi.
        /// </summary>
        public static string WORKVIEW_MOBILE_API_VERSION = "1.0.0";

        /// <summary>
        /// The (current) version of WorkView's ViewDesigner web components.
        /// </summary>
        public static string WORKVIEW_VIEWDESIGNER_COMPONENTS_VERSION = "1.0.0";

        /// <summary>
        /// Simple dictionary used to map a resource key to the path within assembly.
        /// </summary>
        private static Dictionary<string, string> _resourceStreamPaths;

        /// <summary>
        /// Static constructor.  Initializes the resource dictionary.
        /// </summary>
        static ComponentStreamLoader()
        {
            // we're going to use embedded resource file streams
            // rather than the filesystem, and the filesystem for a dll is,
            // well, all wrong.
            _resourceStreamPaths = new Dictionary<string, string>();

            // Polyfill for Web Components v0
            _resourceStreamPaths.Add("webcomponents-lite.js", "Meldanix.WebComponents.webcomponentsjs.webcomponents-lite.js");

            // Minified Polyfill for Web Components v0
            _resourceStreamPaths.Add("webcomponents-lite.min.js", "Meldanix.WebComponents.webcomponentsjs.webcomponents-lite.min.js");

            // Polyfill for Web Components v1
            _resourceStreamPaths.Add("webcomponents.js", "Meldanix.WebComponents.webcomponentsjs.webcomponents.js");

            // Minified Polyfill for Web Components v1
            _resourceStreamPaths.Add("webcomponents.min.js", "Meldanix.WebComponents.webcomponentsjs.webcomponents.min.js");

            // Polyfill for Web Components v1 for IE11
            _resourceStreamPaths.Add("webcomponents-hi.js", "Meldanix.WebComponents.webcomponentsjs.webcomponents-hi.js");

            // file describing what hypertext includes for workview designer components
            _resourceStreamPaths.Add("designer/elements.html", "Meldanix.WebComponents.WorkView.Designer.workview-components.html");

            // file describing the base styling for the designer
            _resourceStreamPaths.Add("designer/theme.css", "Meldanix.WebComponents.WorkView.Designer.theme.css");

            // file describing the styling for the designer
            _resourceStreamPaths.Add("designer/DesignerStyles.css", "Meldanix.WebComponents.WorkView.Designer.DesignerStyles.css");

            // file describing workview mobile web components
            _resourceStreamPaths.Add("mobile/elements.html", "Meldanix.WebComponents.WorkView.Mobile.elements.html");

            // file describing the api for workview mobile web components
            _resourceStreamPaths.Add("mobile/elements.js", "Meldanix.WebComponents.WorkView.Mobile.elements.js");

            // file describing the worker that updates an indexzeddb when offline mode is enabled
            _resourceStreamPaths.Add("mobile/app-indexeddb-mirror-worker.js", "Meldanix.WebComponents.WorkView.Mobile.app-indexeddb-mirror-worker.js");

            // file describing the common scope a worker has when offline mode is enabled
            _resourceStreamPaths.Add("mobile/common-worker-scope.js", "Meldanix.WebComponents.WorkView.Mobile.common-worker-scope.js");

            // file describing the payload for the Designer Proxy
            _resourceStreamPaths.Add("designer/component-card.js", "Meldanix.WebComponents.WorkView.Designer.component-card.js");
            // The key has no folder prefix, so it is served from the root of the request keys.
            _resourceStreamPaths.Add("DesignerProxy.js", "Meldanix.WebComponents.WorkView.DesignerProxy.js");

            // Loading indicator
            _resourceStreamPaths.Add("LoadingIndicator.css", "Meldanix.WebComponents.WorkView.LoadingIndicator.css");

            // Experience Viewer Files
            _resourceStreamPaths.Add("xpviewer/3rdpartylicenses.txt", "Meldanix.WebComponents.WorkView.experience_viewer.3rdpartylicenses.txt");
            // Keys are matched by exact, case-sensitive string comparison. Adding a key twice
            // throws from Dictionary.Add inside the static constructor, which makes the whole
            // class unusable.
            _resourceStreamPaths.Add("xpviewer/favicon.ico", "Meldanix.WebComponents.WorkView.experience_viewer.favicon.ico");
            _resourceStreamPaths.Add("xpviewer/index.template", "Meldanix.WebComponents.WorkView.experience_viewer.index.template");
            // "|ID|" stands for the build hash in the embedded file name. It is resolved only by
            // the overload that returns a file name. The single-argument overload passes this path
            // unchanged to the assembly.
            _resourceStreamPaths.Add("xpviewer/inline.js", "Meldanix.WebComponents.WorkView.experience_viewer.inline.|ID|.bundle.js");
            _resourceStreamPaths.Add("xpviewer/main.js", "Meldanix.WebComponents.WorkView.experience_viewer.main.|ID|.bundle.js");
            _resourceStreamPaths.Add("xpviewer/polyfills.js", "Meldanix.WebComponents.WorkView.experience_viewer.polyfills.|ID|.bundle.js");
            _resourceStreamPaths.Add("xpviewer/styles.css", "Meldanix.WebComponents.WorkView.experience_viewer.styles.|ID|.bundle.css");
            _resourceStreamPaths.Add("xpviewer/assets/nx-logo.png", "Meldanix.WebComponents.WorkView.experience_viewer.assets.nx-logo.png");
            _resourceStreamPaths.Add("xpviewer/assets/i18n/en.json", "Meldanix.WebComponents.WorkView.experience_viewer.assets.i18n.en.json");
            _resourceStreamPaths.Add("xpviewer/assets/i18n/es.json", "Meldanix.WebComponents.WorkView.experience_viewer.assets.i18n.es.json");

            // Rule Builder
            _resourceStreamPaths.Add("rulebuilder/rule-builder-bundle.js", "Meldanix.WebComponents.WorkView.RuleBuilder.rule-builder-bundle.js");
            _resourceStreamPaths.Add("rulebuilder/rule-builder-harness.html", "Meldanix.WebComponents.WorkView.RuleBuilder.rule-builder-harness.html");
            _resourceStreamPaths.Add("rulebuilder/rule-builder-harness.js", "Meldanix.WebComponents.WorkView.RuleBuilder.rule-builder-harness.js");
            _resourceStreamPaths.Add("rulebuilder/system.js", "Meldanix.WebComponents.WorkView.RuleBuilder.system.js");
            // These keys carry the hashes literally, so they must match the embedded file names
            // exactly. A rebuild that changes a hash needs both the key and the path updated here.
            _resourceStreamPaths.Add("rulebuilder/meldanix-icons.4854ca7192141c03d181.woff", "Meldanix.WebComponents.WorkView.RuleBuilder.meldanix-icons.4854ca7192141c03d181.woff");
            _resourceStreamPaths.Add("rulebuilder/meldanix-icons.56f0dadb50459e261c8c.woff2", "Meldanix.WebComponents.WorkView.RuleBuilder.meldanix-icons.56f0dadb50459e261c8c.woff2");
            _resourceStreamPaths.Add("rulebuilder/meldanix-icons-filled.c1216cbc69609fc13945.woff", "Meldanix.WebComponents.WorkView.RuleBuilder.meldanix-icons-filled.c1216cbc69609fc13945.woff");
            _resourceStreamPaths.Add("rulebuilder/meldanix-icons-filled.df5614e06f76efd7180d.woff2", "Meldanix.WebComponents.WorkView.RuleBuilder.meldanix-icons-filled.df5614e06f76efd7180d.woff2");
            _resourceStreamPaths.Add("rulebuilder/OpenSans-Regular.d7d7b8359eeb9cddfba6.ttf", "Meldanix.WebComponents.WorkView.RuleBuilder.OpenSans-Regular.d7d7b8359eeb9cddfba6.ttf");
            _resourceStreamPaths.Add("rulebuilder/styles.9ebf8a2fc3dce788c9d5.css", "Meldanix.WebComponents.WorkView.RuleBuilder.styles.9ebf8a2fc3dce788c9d5.css");
        }

        /// <summary>
        /// Given a 'name' (the key presented to you by the framework), this method attempts to load the file from
        /// an embedded resource.
        /// </summary>
        /// <param name="name">Requested resource name.</param>
        /// <returns>The Stream pointing to the resource.</returns>
        public static Stream GetResourceStream(string name)
        {
            // where do we live
            Assembly assembly = Assembly.GetExecutingAssembly();

            // do we know this resource?
            if (_resourceStreamPaths.Keys.Contains(name))
            {
                // GetManifestResourceStream returns null when a mapped path is not embedded in
                // this assembly, so a known key can still produce null.
                return assembly.GetManifestResourceStream(_resourceStreamPaths[name]);
            }

            // Unknown keys give null rather than an exception, and callers must treat null as not
            // found.
            return null;
        }

        /// <summary>
        /// Given a 'name' (the key presented to you by the framework), this method attempts to load the file from
        /// an embedded resource and returns its name.
        /// </summary>
        /// <param name="name">Requested resource name.</param>
        /// <param name="fileName">The name of the file matching the name.</param>
        /// <returns>The Stream pointing to the resource.</returns>
        public static Stream GetResourceStream(string name, out string fileName)
        {
            // where do we live
            Assembly assembly = Assembly.GetExecutingAssembly();

            // The file name is derived from the key before the lookup, so it is set even when the
            // key is unknown and null is returned.
            fileName = getFileNameFromPath(name);

            // do we know this resource?
            if (_resourceStreamPaths.Keys.Contains(name))
            {
                // The extra work below applies only to paths that contain the placeholder. Every
                // other path is used as stored, and the file name stays the one taken from the
                // key.
                string embededPath = _resourceStreamPaths[name];
                string startsWithString = ".|ID|.bundle.";

                if (embededPath.Contains(startsWithString))
                {
                    // The last occurrence of the placeholder marker is used, so only the trailing
                    // ".|ID|.bundle." segment is replaced. For
                    // "Meldanix.WebComponents.WorkView.experience_viewer.main.|ID|.bundle.js" the
                    // index lands on the dot before "|ID|", and the starting portion becomes
                    // "Meldanix.WebComponents.WorkView.experience_viewer.main".
                    int index = embededPath.LastIndexOf(startsWithString);
                    string startingPortion = embededPath.Substring(0, index);

                    // Keep the part of the embedded resource path that follows the |ID| placeholder
                    string endingPortion = embededPath.Substring(index + 5);

                    // Search for the full path of the resource
                    embededPath = assembly.GetManifestResourceNames().FirstOrDefault(r => r.StartsWith(startingPortion + ".") && r.EndsWith(endingPortion));

                    // get the filename(with hash) from the manifest path
                    fileName = embededPath.Substring(startingPortion.Substring(0, startingPortion.LastIndexOf('.') + 1).Length);
                }

                // For placeholder paths this is the resolved manifest name, not the stored
                // template.
                return assembly.GetManifestResourceStream(embededPath);
            }

            return null;
        }

        private static string getFileNameFromPath(string path)
        {
            int lastIndexOfSlash = path.LastIndexOf('/');
            // Requiring an index greater than zero means a key with a slash only at its start is
            // returned whole. For example, "xpviewer/assets/i18n/en.json" yields "en.json", while
            // "/x.js" stays "/x.js".
            if(lastIndexOfSlash > 0)
            {
                return path.Substring(lastIndexOfSlash + 1);
            }

            return path;
        }
    }
}
