/*
 * Defines the Healthcare Web Viewer section: flags, timeouts and strings stored as value elements,
 * plus a nested Epic scan viewer element holding a whitelist of source origins. Attribute names
 * live in public constants, so the ConfigurationProperty attributes and the indexer lookups use
 * the same strings. The section can be read from the application's configuration or from any
 * Configuration object passed in. GetValidatedList turns the whitelist into a filtered list of
 * absolute URIs.
 */
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
    public class HealthcareWebViewerConfigSection : CustomConfigSection
    {
        #region Constants

        // Section
        private const string HANDLER = "Meldanix.Applications.Web.ConfigSections.HealthcareWebViewerConfigSection, Meldanix.Applications.Web";
        /// <summary>
        /// Used both as the tab name and as the logging profile when reading the whitelist fails.
        /// </summary>
        private const string TAB_NAME = "Healthcare Web Viewer";
        /// <summary>
        /// Public, and it is the section name that both static getters look up.
        /// </summary>
        public const string TYPE = "Meldanix.Web.HealthcareWebViewer";

        // Configuration properties
        public const string SESSION_TIMEOUT = "sessionTimeout";
        /// <summary>
        /// Each constant is both the attribute name in the config file and the key passed to
        /// this[...], so renaming one changes what the file must contain.
        /// </summary>
        public const string ENABLE_HTTP_DATA_SOURCE = "enableHTTPDataSource";
        public const string ENABLE_HTTP_LOGIN = "enableHTTPLogin";
        public const string DATA_SOURCE = "datasource";
        public const string ENABLE_DEFICIENCY_VIEWING = "enableDeficiencyViewing";
        public const string ENABLE_PHYSICIAN_ACKNOWLEDGMENT = "enablePhysicianAcknowledgment";
        public const string ENABLE_DOCUMENT_CORRECTION = "enableDocumentCorrection";
        public const string EPIC_SCAN_VIEWER_API = "epicScanViewerApi";
        public const string READ_ONLY_HTML_FORMS = "readonlyHTMLForms";
        public const string READ_ONLY_UNITY_FORMS = "readonlyUnityForms";

        public const string ENABLE_EPIC_WEB_VIEWER_API = "enableEpicWebViewerApi";
        #endregion

        /// <summary>
        /// Parent and checkbox name are not set, so they keep the base class's empty defaults.
        /// </summary>
        public HealthcareWebViewerConfigSection()
        {
            handler = HANDLER;
            tabName = TAB_NAME;
            type = TYPE;
        }

        /// <summary>
        /// Read via CustomIntConfigSection, so the attribute text goes through Convert.ToInt32.
        /// </summary>
        [ConfigurationProperty(SESSION_TIMEOUT, IsRequired = false)]
        public CustomIntConfigSection SessionTimeout => this[SESSION_TIMEOUT] as CustomIntConfigSection;

        [ConfigurationProperty(ENABLE_HTTP_DATA_SOURCE, IsRequired = false)]
        public CustomBoolValueElement EnableHTTPDataSource => this[ENABLE_HTTP_DATA_SOURCE] as CustomBoolValueElement;

        [ConfigurationProperty(ENABLE_HTTP_LOGIN, IsRequired = false)]
        public CustomBoolValueElement EnableHTTPLogin => this[ENABLE_HTTP_LOGIN] as CustomBoolValueElement;

        [ConfigurationProperty(DATA_SOURCE, IsRequired = false)]
        public CustomStringValueElement DataSource => this[DATA_SOURCE] as CustomStringValueElement;

        [ConfigurationProperty(ENABLE_DEFICIENCY_VIEWING, IsRequired = false)]
        public CustomBoolValueElement EnableDeficiencyViewing => this[ENABLE_DEFICIENCY_VIEWING] as CustomBoolValueElement;

        [ConfigurationProperty(ENABLE_PHYSICIAN_ACKNOWLEDGMENT, IsRequired = false)]
        public CustomBoolValueElement EnablePhysicianAcknowledgment => this[ENABLE_PHYSICIAN_ACKNOWLEDGMENT] as CustomBoolValueElement;

        [ConfigurationProperty(ENABLE_DOCUMENT_CORRECTION, IsRequired = false)]
        public CustomBoolValueElement EnableDocumentCorrection => this[ENABLE_DOCUMENT_CORRECTION] as CustomBoolValueElement;

        /// <summary>
        /// A nested element rather than a single value; its children are declared in
        /// EpicScanViewerApiElement.
        /// </summary>
        [ConfigurationProperty(EPIC_SCAN_VIEWER_API, IsRequired = false)]
        public EpicScanViewerApiElement EpicScanViewerApi => this[EPIC_SCAN_VIEWER_API] as EpicScanViewerApiElement;

        /// <summary>
        /// Kept as one raw string, and this section does no parsing of it.
        /// </summary>
        [ConfigurationProperty(READ_ONLY_UNITY_FORMS, IsRequired = false)]
        public CustomStringValueElement ReadOnlyUnityForms => this[READ_ONLY_UNITY_FORMS] as CustomStringValueElement;

        [ConfigurationProperty(READ_ONLY_HTML_FORMS, IsRequired = false)]
        public CustomStringValueElement ReadOnlyHTMLForms => this[READ_ONLY_HTML_FORMS] as CustomStringValueElement;

        [ConfigurationProperty(ENABLE_EPIC_WEB_VIEWER_API, IsRequired = false)]
        public CustomBoolValueElement EnableEpicWebViewerApi => this[ENABLE_EPIC_WEB_VIEWER_API] as CustomBoolValueElement;

        /// <summary>
        /// Gets HealthcareWebViewerConfigSection
        /// </summary>
        /// <returns></returns>
        public static HealthcareWebViewerConfigSection GetHealthcareWebViewerSettings()
        {
            return ConfigurationManager.GetSection(TYPE) as HealthcareWebViewerConfigSection;
        }

        /// <summary>
        /// Reads from the given configuration instead of the running application's. Returns null
        /// when the section is missing or is of another type.
        /// </summary>
        public static HealthcareWebViewerConfigSection GetHealthcareWebViewerSettings(System.Configuration.Configuration config)
        {
            return config.GetSection(TYPE) as HealthcareWebViewerConfigSection;
        }

        /// <summary>
        /// Groups the Epic scan viewer settings: an on/off flag, two integer timings read through
        /// CustomIntConfigSection, and the origin whitelist.
        /// </summary>
        public class EpicScanViewerApiElement : ConfigurationElement
        {
            public const string ENABLED = "enabled";
            public const string SOURCEORIGINWHITELIST = "sourceOriginWhitelist";
            public const string DISPLAYDOCUMENTFAILEDTIMEOUT = "displayDocumentFailedTimeout";
            public const string DISPLAYDOCUMENTMESSAGEINTERVAL = "displayDocumentMessageInterval";

            [ConfigurationProperty(ENABLED)]
            public CustomBoolValueElement Enabled => this[ENABLED] as CustomBoolValueElement;

            [ConfigurationProperty(DISPLAYDOCUMENTFAILEDTIMEOUT)]
            public CustomIntConfigSection DisplayDocumentFailedTimeout => this[DISPLAYDOCUMENTFAILEDTIMEOUT] as CustomIntConfigSection;

            [ConfigurationProperty(DISPLAYDOCUMENTMESSAGEINTERVAL)]
            public CustomIntConfigSection DisplayDocumentMessageInterval => this[DISPLAYDOCUMENTMESSAGEINTERVAL] as CustomIntConfigSection;

            /// <summary>
            /// The raw whitelist collection; GetValidatedList filters it down to well-formed
            /// absolute origins.
            /// </summary>
            [ConfigurationProperty(SOURCEORIGINWHITELIST, IsRequired = false)]
            [ConfigurationCollection(typeof(SourceOriginWhitelistCollection), CollectionType = ConfigurationElementCollectionType.BasicMap)]
            public SourceOriginWhitelistCollection SourceOriginWhitelist => this[SOURCEORIGINWHITELIST] as SourceOriginWhitelistCollection;
        }

        /// <summary>
        /// One whitelist entry, holding a single origin attribute.
        /// </summary>
        public class SourceOriginWhitelistElement : ConfigurationElement
        {
            public const string ORIGIN = "origin";

            [ConfigurationProperty(ORIGIN)]
            public string Origin => this[ORIGIN] as string;
        }

        /// <summary>
        /// Entries are keyed by their origin string through GetElementKey.
        /// </summary>
        public class SourceOriginWhitelistCollection : ConfigurationElementCollection
        {
            public SourceOriginWhitelistElement this[int index]
            {
                get => (SourceOriginWhitelistElement)BaseGet(index);
                // When an entry already exists at the index, it is removed first, so inserting at
                // the same position replaces it instead of pushing it down one place.
                set
                {
                    if (BaseGet(index) != null)
                    {
                        BaseRemoveAt(index);
                    }
                    BaseAdd(index, value);
                }
            }

            protected override ConfigurationElement CreateNewElement()
            {
                return new SourceOriginWhitelistElement();
            }

            /// <summary>
            /// The origin string is the element key, so two entries with the same origin map to the
            /// same key.
            /// </summary>
            protected override object GetElementKey(ConfigurationElement element)
            {
                return ((SourceOriginWhitelistElement)element).Origin;
            }

            /// <summary>
            /// Builds a new list on each call, walking the entries by index from first to last.
            /// </summary>
            public List<string> GetValidatedList()
            {
                List<string> list = new List<string>();
                try
                {
                    for (int i = 0; i < Count; i++)
                    {
                        SourceOriginWhitelistElement elem = (SourceOriginWhitelistElement)BaseGet(i);
                        // Keeps only origins that are well-formed absolute URIs. A bare host name
                        // with no scheme is dropped, while an origin written with a scheme and
                        // host is kept.
                        if (elem?.Origin != null && Uri.IsWellFormedUriString(elem.Origin, UriKind.Absolute))
                        {
                            list.Add(elem.Origin);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is logged under the tab name, and the entries collected so far
                    // are still returned. Callers therefore get a partial or empty list instead of
                    // an error.
                    Logger.ILogger.LogWithProfile(LogLevel.Error, TAB_NAME, ex, "Failed to get SourceOriginWhitelist information from config.");
                }
                return list;
            }
        }
    }
}
