/*
 * Shows an EForm as its Name alone in string conversions; the culture is ignored.
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class EFormConverter : GenericConverter<EForm>
    {
        protected override string GenerateFormattedDescriptionString(EForm form, CultureInfo culture)
        {
            return form.Name;
        }
    }
}
