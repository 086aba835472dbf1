/*
 * Fetches localized text for a configuration item, identified by data source, item type and ID.
 * The text can be its default text, its instructions or its name. Only default text takes a
 * CultureInfo, and UsePrimaryLanguage returns a per-data-source flag.
 */
using System.Globalization;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
   internal interface ICoreAbsLocalizedConfigItemProvider
   {
      ICoreAbsLocalizedConfigItem GetLocalizedDefaultText(string dataSourceName, ConfigurationItemType cot, long requestedID,
         CultureInfo cultureInfo);

      ICoreAbsLocalizedConfigItem GetLocalizedInstructions(string dataSourceName, ConfigurationItemType cot, long requestedID);

      ICoreAbsLocalizedConfigItem GetLocalizedName(string dataSourceName, ConfigurationItemType cot, long requestedID);

      bool UsePrimaryLanguage(string dataSourceName);
   }
}
