/*
 * Fetches localized text for a configuration item, identified by its item type and requested ID
 * within a data source. The text can be the item's name, instructions, extra information, or its
 * default text for a given culture. UsePrimaryLanguage reports a bool for each data source.
 */
using System.Globalization;

namespace Meldanix.Providers
{
    public interface ILocalizedConfigItemProvider
    {
        bool UsePrimaryLanguage(string dataSourceName);

        ILocalizedConfigItem GetLocalizedDefaultText(string dataSourceName, ConfigurationItemType cot, long requestedID, CultureInfo cultureInfo);

        ILocalizedConfigItem GetLocalizedInstructions(string dataSourceName, ConfigurationItemType cot, long requestedID);

        ILocalizedConfigItem GetLocalizedName(string dataSourceName, ConfigurationItemType cot, long requestedID);

        ILocalizedConfigItem GetLocalizedExtraInfo(string dataSourceName, ConfigurationItemType cot, long requestedID);
    }
}
