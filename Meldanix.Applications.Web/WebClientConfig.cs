/*
 * Reads web.config app settings once, during type initialization, into read-only static fields. It
 * builds the script, style and theme URLs from the virtual root and exposes them through a single
 * shared instance. Numeric limits and flags keep their field-initializer defaults when a setting
 * is missing or does not parse. Image, icon and logo paths are rebuilt on every call because they
 * depend on the current session's dark-mode flag. The indexer reads any other key and caches it in
 * a shared dictionary under a lock.
 */
using Meldanix.Logging;
using Meldanix.Unity;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Specialized;
using System.Net;
using System.Web;
using System.Web.Configuration;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// A facade class for accessing Web.config settings.
    /// </summary>
    public class WebClientConfig
    {
        /// <summary>
        /// Value indicating the virtual root.
        /// </summary>
        static private readonly string __virtualRoot = string.Empty;

        /// <summary>
        /// Value indicating the style path.
        /// </summary>
        static private readonly string __stylePath = string.Empty;

        /// <summary>
        /// Value indicating the theme path.
        /// </summary>
        static private readonly string __themePath = string.Empty;

        /// <summary>
        /// Value indicating the CodePath path.
        /// </summary>
        static private readonly string __activeXCodePath = string.Empty;

        static private readonly string __rawVersionNumber = string.Empty;

        static private readonly string __serverDesignation = string.Empty;

        static private readonly string __jQueryPath = string.Empty;

        static private readonly string __jQueryMigratePath = string.Empty;

        static private readonly string __jQueryUIPath = string.Empty;

        static private readonly string __jQueryUICssPath = string.Empty;

        static private readonly string __jQueryTemplatingPath = string.Empty;

        static private readonly string __jQuerySignalPath = string.Empty;

        static private readonly string __dataGridPath = string.Empty;

        static private readonly bool __allowViewSource = false;

        static private readonly bool __owinAutomaticAppStartup = false;

        static private readonly bool __isOemBuild = false;

        /// <summary>
        /// Field initializers run before the static constructor body, so these values are the
        /// defaults it passes to GetIntegerValueFromKeyOrUseDefaultValue.
        /// </summary>
        static private readonly int __maxItemResults = 1000;

        static private readonly int __workflowMaxResults = 2000;

        static private readonly int __workviewMaxResults = 1000;
        /// <summary>
        /// Stays true when enableRowColoring is missing or not a boolean.
        /// </summary>
        static private readonly bool __enableRowColoring = true;
        /// <summary>
        /// Stays false unless CollapseCheckSelect parses as a boolean, in which case the parsed
        /// value replaces it.
        /// </summary>
        static private readonly bool __collapseCSL = false;

        // used the lazy singleton pattern here - since happens to be faster in single threaded instance
        private static readonly WebClientConfig instance = new WebClientConfig();

        /// <summary>
        /// Shared by all threads; the indexer locks on it. StringDictionary compares keys without
        /// regard to case, so "MaxResults" and "maxresults" share one entry.
        /// </summary>
        static private StringDictionary appSettings = new StringDictionary();

        /// <summary>
        /// Any exception thrown here, such as from a non-boolean AllowViewSource value, makes every
        /// later use of the type fail with TypeInitializationException.
        /// </summary>
        static WebClientConfig()
        {
            __virtualRoot = WebConfigurationManager.AppSettings["dmsVirtualRoot"];
            // A missing dmsVirtualRoot concatenates as empty, giving "/styles".
            __stylePath = __virtualRoot + "/styles";
            __themePath = __stylePath + "/" +
                WebConfigurationManager.AppSettings["webtheme"];
            // With debugging enabled the unminified scripts are referenced; otherwise ".min" goes
            // before ".js".
            string minExtension = HttpContext.Current.IsDebuggingEnabled ? string.Empty : ".min";

            string jqCoreVersion = WebConfigurationManager.AppSettings["jquery_version_num"];
            string jqMigrateVersion = WebConfigurationManager.AppSettings["jquery_migrate_version_num"];
            string jqUiVersion = WebConfigurationManager.AppSettings["jquery_ui_version_num"];

            // Example: root "/App", version "3.6.0" and debugging off give
            // "/App/Scripts/jQuery/jquery-3.6.0.min.js"; a missing version setting formats as
            // empty, giving "jquery-.min.js".
            __jQueryPath = string.Format("{0}/Scripts/jQuery/jquery-{1}{2}.js", __virtualRoot, jqCoreVersion, minExtension);
            __jQueryMigratePath = string.Format("{0}/Scripts/jQuery/jquery-migrate-{1}{2}.js", __virtualRoot, jqMigrateVersion, minExtension);
            __jQueryUIPath = string.Format("{0}/Scripts/jQuery/jquery-ui-{1}{2}.js", __virtualRoot, jqUiVersion, minExtension);
            // The stylesheet sits under the theme folder and is never minified.
            __jQueryUICssPath = string.Format("{0}/jQuery/jquery-ui-{1}.css", __themePath, jqUiVersion);
            __jQueryTemplatingPath = string.Format("{0}/Scripts/jQuery/jquery.tmpl.js", __virtualRoot);
            //This file needs the jquery extension that the UrlBuilder writes to it!!!
            __jQuerySignalPath = string.Format("{0}/Scripts/jQuery/jquery.signalR-2.4.3{1}.js", __virtualRoot, minExtension);
            // Convert.ToBoolean returns false for a missing value but throws FormatException for
            // text other than true or false.
            __allowViewSource = Convert.ToBoolean(WebConfigurationManager.AppSettings["AllowViewSource"]);
            // TryParse writes false on failure, so a missing or malformed value disables automatic
            // startup.
            bool.TryParse(WebConfigurationManager.AppSettings["owin:AutomaticAppStartup"],
                out __owinAutomaticAppStartup);

            // True only when dmsOEMProductName equals the fixed product name, ignoring case; a
            // missing or blank value gives false.
            bool oemValue = string.Equals(
                    WebConfigurationManager.AppSettings["dmsOEMProductName"],
                    "onbase", StringComparison.OrdinalIgnoreCase);
            bool valueExists = !string.IsNullOrWhiteSpace(
                    WebConfigurationManager.AppSettings["dmsOEMProductName"]);
            __isOemBuild = oemValue && valueExists;

            // Missing keys keep the default silently; values that do not parse are logged and also
            // keep it.
            __maxItemResults = GetIntegerValueFromKeyOrUseDefaultValue("MaxResults",
                __maxItemResults);
            __workflowMaxResults = GetIntegerValueFromKeyOrUseDefaultValue("WorkflowMaxResults",
                __workflowMaxResults);
            __workviewMaxResults = GetIntegerValueFromKeyOrUseDefaultValue("WVMaxResults",
                __workviewMaxResults);

            bool enableRowColoring;
            if (Boolean.TryParse(WebConfigurationManager.AppSettings["enableRowColoring"], out enableRowColoring))
            {
                __enableRowColoring = enableRowColoring;
            }
            // When ServerDesignation is not set, the machine's DNS host name is used.
            __serverDesignation = WebConfigurationManager.AppSettings["ServerDesignation"];
            if (StringUtils.IsNullOrEmpty(__serverDesignation))
            {
                __serverDesignation = Dns.GetHostName();
            }

            bool collapseCSL;
            if (Boolean.TryParse(WebConfigurationManager.AppSettings["CollapseCheckSelect"], out collapseCSL))
            {
                __collapseCSL = collapseCSL;
            }
        }

        /// <summary>
        /// Private so Instance is the only object. It holds no state of its own; its members read
        /// the static fields, the shared cache or the current request.
        /// </summary>
        private WebClientConfig()
        {
        }

        /// <summary>
        /// Created by a static field initializer during type initialization, not on first access of
        /// this property.
        /// </summary>
        static public WebClientConfig Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Gets a configuration value form the Web.config file.
        /// </summary>
        public string this[string Key]
        {
            get
            {
                // The lock makes the check-and-store step atomic across concurrent requests.
                lock (appSettings)
                {
                    // A missing key stores null, so it is looked up again on every call; an empty
                    // value is cached like any other.
                    if (appSettings[Key] == null)
                    {
                        // Get catches exceptions from reading the setting, logs them and returns
                        // an empty string, which is then cached.
                        appSettings[Key] = Get(Key);
                    }
                    return appSettings[Key];
                }
            }
        }

        public bool AllowViewSource
        {
            get
            {
                return __allowViewSource;
            }
        }

        public int MaxResults
        {
            get
            {
                return __maxItemResults;
            }
        }

        public int WorkflowMaxResults
        {
            get
            {
                return __workflowMaxResults;
            }
        }

        public int WorkviewMaxResults
        {
            get
            {
                return __workviewMaxResults;
            }
        }

        public bool EnableRowColoring
        {
            get
            {
                return __enableRowColoring;
            }
        }

        public string Version
        {
            get
            {
                return Meldanix.Applications.Web.Configuration.Version;
            }
        }

        public string VirtualRoot
        {
            get
            {
                return __virtualRoot;
            }
        }

        /// <summary>
        /// The overloads default mode and materialTheme to false.
        /// </summary>
        public string NimbusCssPath()
        {
            return NimbusCssPath(false);
        }

        public string NimbusCssPath(bool mode)
        {
            return NimbusCssPath(mode, false);
        }

        /// <summary>
        /// Examples with style path "/App/styles": mode true and materialTheme false end in
        /// "-darkmode.min.css"; both false end in "-en.min.css"; materialTheme true with mode false
        /// has no suffix before ".min.css".
        /// </summary>
        public string NimbusCssPath(bool mode, bool materialTheme)
        {
            string cssPath = string.Empty;
            if (materialTheme)
            {
                string darkmodeSuffix = mode ? "-darkmode" : string.Empty;
                cssPath = String.Format("{0}/CSS/onbasemain-materialtheme{1}", __stylePath, darkmodeSuffix);
            }
            else
            {
                string darkmodeSuffix = mode ? "-darkmode" : "-en";
                cssPath = String.Format("{0}/CSS/onbasemain{1}", __stylePath, darkmodeSuffix);
            }

            cssPath = String.Format("{0}.min.css", cssPath);

            return cssPath;
        }

        private string ModePrefix
        {
            get
            {
                bool usingDarkmode = false;
                // Session is null for requests served without session state, and those requests
                // get the light-mode paths.
                if (HttpContext.Current.Session != null && 
                    HttpContext.Current.Session["darkmode"] != null)
                {
                    usingDarkmode = Convert.ToBoolean(HttpContext.Current.Session["darkmode"]);
                }
                if (!usingDarkmode)
                {
                    return String.Empty;
                }
                // Inserted after the images or theme segment, so IconPath is
                // "/App/images/Darkmode/icons" in dark mode and "/App/images/icons" otherwise.
                return "/Darkmode";
            }
        }

        public string ImagePath
        {
            get
            {
                // Reads webtheme on each call instead of using the theme path cached at startup,
                // then appends the dark-mode segment.
                return String.Format("{0}/styles/{1}{2}", __virtualRoot,
                    WebConfigurationManager.AppSettings["webtheme"], ModePrefix);
            }
        }

        public string IconPath
        {
            get
            {
                return String.Format("{0}/images{1}/icons", __virtualRoot, ModePrefix);
            }
        }

        public string LogoFile
        {
            get
            {
                return String.Format("{0}/images{1}/productLogo.png", __virtualRoot, ModePrefix);
            }
        }

        public string ThemePath
        {
            get
            {
                // Gives the same value as the theme path built at startup, but rebuilt from the
                // current setting and without any dark-mode segment.
                return String.Format("{0}/styles/{1}", __virtualRoot,
                    WebConfigurationManager.AppSettings["webtheme"]);
            }
        }

        public string ImagesFolderPath
        {
            get
            {
                return String.Format("{0}/images{1}", __virtualRoot, ModePrefix);
            }
        }

        public string JQueryPath
        {
            get
            {
                return __jQueryPath;
            }
        }

        public string JQueryMigratePath
        {
            get
            {
                return __jQueryMigratePath;
            }
        }

        public string JQuerySignalRPath
        {
            get
            {
                return __jQuerySignalPath;
            }
        }

        public string JQueryTemplatingPath
        {
            get
            {
                return __jQueryTemplatingPath;
            }
        }

        public string JQueryUIPath
        {
            get
            {
                return __jQueryUIPath;
            }
        }

        public string JQueryUICssPath
        {
            get
            {
                return __jQueryUICssPath;
            }
        }

        public bool IsOemBuild
        {
            get
            {
                return __isOemBuild;
            }
        }

        public bool OwinAutomaticAppStartup
        {
            get
            {
                return __owinAutomaticAppStartup;
            }
        }

        public string ServerDesignation
        {
            get
            {
                return __serverDesignation;
            }
        }

        public bool CollapseCheckSelect
        {
            get
            {
                return __collapseCSL;
            }
        }

        /// <summary>
        /// Gets a configuration value from the Web.config file.
        /// </summary>
        /// <param name="Key">The configuration setting to acquire.</param>
        /// <returns>The configuration value or an empty string if an exception occurred
        /// or the value was not found. Any exceptions are trapped and logged to the
        /// Error Viewer database.</returns>
        private string Get(string Key)
        {
            return Get(Key, false);
        }

        /// <summary>
        /// Gets a configuration value from the Web.config file.
        /// </summary>
        /// <param name="Key">The configuration setting to acquire.</param>
        /// <param name="ThrowNotFoundException">False will result in returning an empty string
        /// if the value was not found (default). True will result in raising an exception.</param>
        /// <returns>The configuration value or an empty string if an exception occurred or the
        /// value was not found (if ThrowNotFoundException is False). Any exceptions are trapped
        /// and logged to the Error Viewer database.</returns>
        private string Get(string Key, bool ThrowNotFoundException)
        {
            string returnString = string.Empty;

            try
            {
                // AppSettings returns null for a missing key, so returnString then holds null, not
                // an empty string.
                returnString = WebConfigurationManager.AppSettings[Key];

                // The exception raised here is caught by the same try and logged, and the null or
                // empty value is still returned.
                if (ThrowNotFoundException && string.IsNullOrEmpty(returnString))
                {
                    throw new Exception("The key \"" + Key + "\" not found in Web.config");
                }
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, level: LogLevel.Error);
            }

            return returnString;
        }

        static private int GetIntegerValueFromKeyOrUseDefaultValue(string key, int defaultValue)
        {
            int value = defaultValue;

            string stringValue = WebConfigurationManager.AppSettings[key];
            bool valueExists = !string.IsNullOrEmpty(stringValue);

            // TryParse sets value to zero on failure, so it is restored to the default before
            // logging. For example, "abc" is logged and gives the default, while "-5" is accepted
            // as is.
            if (valueExists && !int.TryParse(stringValue, out value))
            {
                value = defaultValue;
                ErrorViewerWriter.Write(0, string.Format("Web.config key: {0} has " +
                    "invalid value: {1} and is being defaulted to: {2}", key, stringValue,
                    defaultValue), level: LogLevel.Error);
            }

            return value;
        }
    }
}
