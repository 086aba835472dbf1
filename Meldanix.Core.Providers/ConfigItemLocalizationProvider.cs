using System.Xml.Schema;
using Meldanix.Core.Records;

namespace Meldanix.Core.Providers
{
    /// <summary>
    /// Provides access to the configuration item localization.
    /// </summary>
    internal sealed class ConfigItemLocalizationProvider
        : IConfigItemLocalizationProvider
    {
        /// <summary>
        /// Only the database name is read from this, on each lookup.
        /// </summary>
        private readonly CoreDataSource _dataSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigItemLocalizationProvider"/> class.
        /// </summary>
        public ConfigItemLocalizationProvider(CoreDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        /// <summary>
        /// Gets the localized name of an item.
        /// </summary>
        /// <param name="type">The type of item to lookup.</param>
        /// <param name="requestedID">The id of the item to get.</param>
        /// <param name="defaultName">The default name if no localized name can be found.</param>
        /// <returns>The localized name, or the default name.</returns>
        public string GetLocalizedName(ConfigurationItemType type, long requestedID, string defaultName = null)
        {
            LocalizedConfigItem localizedName = LocalizedConfigItem.GetLocalizedName(_dataSource.Name, type, requestedID);
            return getLocalizedName(defaultName, localizedName);
        }

        /// <summary>
        /// Gets the localized autoname of an item.
        /// </summary>
        /// <param name="type">The type of item to lookup.</param>
        /// <param name="requestedID">The id of the item to get.</param>
        /// <param name="defaultName">The default name if no localized autoname can be found.</param>
        /// <returns>The localized autoname, or the default name.</returns>
        public string GetLocalizedAutoName(ConfigurationItemType type, long requestedID, string defaultName = null)
        {
            LocalizedConfigItem localizedName = LocalizedConfigItem.GetLocalizedAutoName(_dataSource.Name, type, requestedID);
            return getLocalizedName(defaultName, localizedName);
        }

        /// <summary>
        /// A missing translation yields defaultName, which may be null because the parameter
        /// defaults to null.
        /// </summary>
        private static string getLocalizedName(string defaultName, LocalizedConfigItem localizedConfigItem)
        {
            var toReturn = defaultName;
            if (localizedConfigItem != null)
            {
                toReturn = localizedConfigItem.TranslatedValue;
            }

            return toReturn;
        }
    }
}
