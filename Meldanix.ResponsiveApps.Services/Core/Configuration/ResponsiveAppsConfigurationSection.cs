using System;
using System.Configuration;

namespace Meldanix.ResponsiveApps.Services.Core.Configuration
{
    public class ResponsiveAppsConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// Name of the section as registered in the config file.
        /// </summary>
        public const string SectionName = "Meldanix.ResponsiveApps";
        public const string Apps = "Apps";
        public const string App = "App";
        public const string WorkViewApi = "WorkViewApi";
        public const string WorkViewFiles = "WorkViewFiles";
        public const string ResponsiveAppsApi = "ResponsiveAppsApi";
        public const string IdentityProvider = "IdentityProvider";
        public const string CoreAccessTokenLifetime = "CoreAccessTokenLifetime";

        private static ResponsiveAppsConfigurationSection current;
        /// <summary>
        /// Gets the instance of configuration settings for this section.
        /// </summary>
        public static ResponsiveAppsConfigurationSection Current
        {
            get
            {
                // The section is cached after the first non-null lookup. A null result is looked
                // up again on every call.
                return current ?? (current = ConfigLocator.GetResponsiveAppsConfigurationSection());
            }
        }

        /// <summary>
        /// The apps for the ILEP
        /// </summary>
        [ConfigurationProperty(Apps, IsRequired = false, DefaultValue = null)]
        public ResponsiveAppElementCollection MyApps
        {
            // Uses as, so a value of another type reads as null instead of throwing.
            get { return this[Apps] as ResponsiveAppElementCollection; }
            set { this[Apps] = value; }
        }

        /// <summary>
        /// The WorkView Api's Url
        /// </summary>
        [ConfigurationProperty(WorkViewApi, IsRequired = false, DefaultValue = null)]
        public UrlElement WorkViewApiUrl
        {
            // Uses a direct cast, unlike MyApps, so a value of another type throws here.
            get { return (UrlElement)this[WorkViewApi]; }
            set { this[WorkViewApi] = value; }
        }

        /// <summary>
        /// The WorkView Files Url
        /// </summary>
        [ConfigurationProperty(WorkViewFiles, IsRequired = false, DefaultValue = null)]
        public UrlElement WorkViewFilesUrl
        {
            get { return (UrlElement)this[WorkViewFiles]; }
            set { this[WorkViewFiles] = value; }
        }

        /// <summary>
        /// The ResponsiveApps Api's Url
        /// </summary>
        [ConfigurationProperty(ResponsiveAppsApi, IsRequired = false, DefaultValue = null)]
        public UrlElement ResponsiveAppsApiUrl
        {
            get { return (UrlElement)this[ResponsiveAppsApi]; }
            set { this[ResponsiveAppsApi] = value; }
        }

        /// <summary>
        /// The Identity Provider Url
        /// </summary>
        [ConfigurationProperty(IdentityProvider, IsRequired = false, DefaultValue = null)]
        public UrlElement IdentityProviderUrl
        {
            get { return (UrlElement)this[IdentityProvider]; }
            set { this[IdentityProvider] = value; }
        }

        /// <summary>
        /// The Core access token lifetime
        /// </summary>
        [ConfigurationProperty(CoreAccessTokenLifetime, IsRequired = false, DefaultValue = null)]
        public ValueElement CoreAccessTokenLifetimeValue
        {
            get { return this[CoreAccessTokenLifetime] as ValueElement; }
            set { this[CoreAccessTokenLifetime] = value; }
        }
    }

    /// <summary>
    /// Used to represent a name / url pair
    /// </summary>
    public interface IUrlModel
    {
        string Name { get; }
        string Url { get; }
    }

    /// <summary>
    /// Used to represent a value
    /// </summary>
    public interface IValueElement
    {
        long Value { get; }
    }

    /// <summary>
    /// Used to hold a name / url pair
    /// </summary>
    public class UrlElement : ConfigurationElement, IUrlModel
    {
        /// <summary>
        /// Attribute names as written in the config file.
        /// </summary>
        private const string name = "name";
        private const string url = "url";
        /// <summary>
        /// Declared, but no property on this class reads it.
        /// </summary>
        private const string icon = "icon";

        public UrlElement() { }

        /// <inheritdoc cref="IResponsiveAppModel.Name" />
        [ConfigurationProperty(name, IsRequired = false, DefaultValue = null)]
        public string Name
        {
            get
            {
                // Goes through getValue so a missing attribute reads as null.
                return getValue(this[name]);
            }
            set { this[name] = value; }
        }

        /// <inheritdoc cref="IResponsiveAppModel.Url" />
        [ConfigurationProperty(url, IsRequired = false, DefaultValue = null)]
        public string Url
        {
            get
            {
                return getValue(this[url]);
            }
            set { this[url] = value; }
        }

        /// <summary>
        /// Convert to a string, or null
        /// </summary>
        /// <param name="result">The result to convert</param>
        /// <returns>A string, or null</returns>
        public string getValue(object result)
        {
            // Null stays null instead of becoming an empty string.
            if (result == null)
                return null;
            return result.ToString();
        }
    }

    /// <summary>
    /// Used to contain a value
    /// </summary>
    public class ValueElement : ConfigurationElement, IValueElement
    {
        private const string valueStr = "value";

        public ValueElement() { }

        /// <inheritdoc cref="IValueElement.Value" />
        [ConfigurationProperty(valueStr, IsRequired = false, DefaultValue = 691200L)]
        public long Value
        {
            get
            {
                // A missing value falls back to 691200, but text that is not a number reads as 0.
                return getValue(this[valueStr]);
            }
            set { this[valueStr] = value; }
        }

        /// <summary>
        /// Convert to a long value or return the default.
        /// </summary>
        /// <param name="result">The result to convert</param>
        /// <returns>A Long, or the default value.</returns>
        public long getValue(object result)
        {
            // Same default as the attribute: 691200 seconds, or eight days.
            long ret = 691200L;

            if (result == null)
            {
                return ret;
            }
            // When TryParse fails it sets ret to 0, which replaces the default. So "abc" returns
            // 0, not 691200.
            long.TryParse(result.ToString(), out ret);
            return ret;
        }
    }
}
