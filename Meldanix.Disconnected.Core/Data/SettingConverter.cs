/*
 * Describes a setting as "Name = Value", formatted with the caller's culture. For example, Name
 * Mode and Value 2 give "Mode = 2".
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class SettingConverter : GenericConverter<Setting>
    {
        protected override string GenerateFormattedDescriptionString(Setting value, CultureInfo culture)
        {
            return string.Format(culture, "{0} = {1}", value.Name, value.Value);
        }
    }
}
