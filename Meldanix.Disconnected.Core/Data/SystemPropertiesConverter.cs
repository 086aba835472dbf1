/*
 * Labels system properties with their data source. For example, Datasource Main shows as "System
 * Properties for 'Main'".
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class SystemPropertiesConverter : GenericConverter<SystemProperties>
    {
        protected override string GenerateFormattedDescriptionString(SystemProperties value, CultureInfo culture)
        {
            return string.Format(culture, "System Properties for '{0}'", value.Datasource);
        }
    }
}
