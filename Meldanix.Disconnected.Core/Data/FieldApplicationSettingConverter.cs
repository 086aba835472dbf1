/*
 * Describes one field application setting as "FieldAppID: Setting = Value", formatted with the
 * culture the caller supplies.
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class FieldApplicationSettingConverter : GenericConverter<FieldApplicationSetting>
    {
        protected override string GenerateFormattedDescriptionString(FieldApplicationSetting value, CultureInfo culture)
        {
            return string.Format(culture, "{0}: {1} = {2}", value.FieldAppID, value.Setting, value.Value);
        }
    }
}
