using System;
using System.Collections.Generic;
using System.Configuration;

namespace Meldanix.Common.Core.Configuration
{
    /// <summary>
    /// The security configuration section (&lt;securityConfigurationSettings&gt;): the data
    /// sources and the service accounts that sign in to them.
    /// </summary>
    public class SecurityConfigurationSettings : ConfigurationSection
    {
        /// <summary>
        /// The section's name in the configuration file.
        /// </summary>
        public const string SectionName = "securityConfigurationSettings";

        private static readonly Lazy<SecurityConfigurationSettings> _settings = new Lazy<SecurityConfigurationSettings>(
            () => ConfigurationManager.GetSection(SectionName) as SecurityConfigurationSettings ?? new SecurityConfigurationSettings());

        /// <summary>
        /// The section of the running application's configuration; an empty one when the file has none.
        /// </summary>
        public static SecurityConfigurationSettings Settings
        {
            get { return _settings.Value; }
        }

        [ConfigurationProperty("datasources")]
        public DatasourceInformationCollection DatasourceElements
        {
            get { return (DatasourceInformationCollection)this["datasources"]; }
        }

        /// <summary>
        /// The configured data sources by name, in the order the file lists them.
        /// </summary>
        public IEnumerable<KeyValuePair<string, DatasourceInformation>> Datasources
        {
            get
            {
                foreach (DatasourceInformation datasource in DatasourceElements)
                {
                    yield return new KeyValuePair<string, DatasourceInformation>(datasource.Name, datasource);
                }
            }
        }

        /// <summary>
        /// The value a configuration entry stands for: environment variables named in it
        /// (%NAME%) are replaced by their values; null stays null.
        /// </summary>
        public static string ResolveValue(string value)
        {
            return value == null ? null : Environment.ExpandEnvironmentVariables(value);
        }
    }
}
