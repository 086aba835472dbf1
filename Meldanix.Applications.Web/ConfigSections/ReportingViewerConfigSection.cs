/*
 * Typed settings for the reporting viewer: credentials, theme, export and auto-login switches,
 * session tracing, paging and cache timing. The tab reads Reporting Viewer, but the checkbox and
 * type strings use the DashboardViewer wording, so the UI label and the configuration key differ.
 */
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
    public class ReportingViewerConfigSection : CustomConfigSection
    {
        public ReportingViewerConfigSection()
        {
            handler = "Meldanix.Applications.Web.ConfigSections.ReportingViewerConfigSection, Meldanix.Applications.Web";
            tabName = "Reporting Viewer";
            parent = string.Empty;
            checkboxName = "protectedencryptDashboardViewer";
            type = "Meldanix.Web.DashboardViewer";
        }
        /// <summary>
        /// Credentials use lower-case username and password attributes, and the XML must use this
        /// exact casing.
        /// </summary>
        [ConfigurationProperty("username")]
        public CustomStringValueElement UserName { get { return this["username"] as CustomStringValueElement; } }

        [ConfigurationProperty("password")]
        public CustomStringValueElement Password { get { return this["password"] as CustomStringValueElement; } }

        /// <summary>
        /// The theme is read as a string element, not as a boolean.
        /// </summary>
        [ConfigurationProperty("useTheme")]
        public CustomStringValueElement UseTheme { get { return this["useTheme"] as CustomStringValueElement; } }

        /// <summary>
        /// Exporting the whole dashboard and exporting single items are separate switches, each
        /// read on its own.
        /// </summary>
        [ConfigurationProperty("enableExportDashboard")]
        public CustomBoolValueElement EnableExportDashboard { get { return this["enableExportDashboard"] as CustomBoolValueElement; } }

        [ConfigurationProperty("enableExportDashboardItems")]
        public CustomBoolValueElement EnableExportDashboardItems { get { return this["enableExportDashboardItems"] as CustomBoolValueElement; } }

        [ConfigurationProperty("acceptHttpParams")]
        public CustomBoolValueElement AcceptHttpParams { get { return this["acceptHttpParams"] as CustomBoolValueElement; } }

        /// <summary>
        /// Numeric settings use CustomLongValueElement, so their values are held as long integers.
        /// </summary>
        [ConfigurationProperty("sessionTraceLevel")]
        public CustomLongValueElement SessionTraceLevel { get { return this["sessionTraceLevel"] as CustomLongValueElement; } }

        [ConfigurationProperty("enableAutoLogin")]
        public CustomBoolValueElement EnableAutoLogin { get { return this["enableAutoLogin"] as CustomBoolValueElement; } }

        [ConfigurationProperty("reportPagingLimit")]
        public CustomLongValueElement ReportPagingLimit { get { return this["reportPagingLimit"] as CustomLongValueElement; } }

        [ConfigurationProperty("dashboardCacheTimeoutSeconds")]
        public CustomLongValueElement DashboardCacheTimeoutSeconds { get { return this["dashboardCacheTimeoutSeconds"] as CustomLongValueElement; } }

        /// <summary>
        /// Looks up "Meldanix.Web.DashboardViewer", the type string set in the constructor; both
        /// must stay in step. Returns null when it is missing.
        /// </summary>
        public static ReportingViewerConfigSection GetSettings()
        {
            return ConfigurationManager.GetSection("Meldanix.Web.DashboardViewer") as ReportingViewerConfigSection;
        }
    }
}
