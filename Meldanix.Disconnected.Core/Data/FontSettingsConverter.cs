/*
 * Shows font settings as the FaceName alone, so no other font property appears in the string.
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class FontSettingsConverter : GenericConverter<FontSettings>
    {
        protected override string GenerateFormattedDescriptionString(FontSettings value, CultureInfo culture)
        {
            return value.FaceName;
        }
    }
}
