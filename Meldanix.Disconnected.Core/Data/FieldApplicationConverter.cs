/*
 * Shows a field application as its Name alone whenever GenericConverter converts it to a string.
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class FieldApplicationConverter : GenericConverter<FieldApplication>
    {
        protected override string GenerateFormattedDescriptionString(FieldApplication value, CultureInfo culture)
        {
            return value.Name;
        }
    }
}
