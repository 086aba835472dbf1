/*
 * Builds the text by concatenation, ignoring the culture. For example, KeySetID 7, type Name,
 * primary A and value B give "7,Name[A]: B".
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class KeySetValueConverter : GenericConverter<KeySetValue>
    {
        protected override string GenerateFormattedDescriptionString(KeySetValue value, CultureInfo culture)
        {
            return value.KeySetID + "," + value.KeywordTypeName + "[" + value.PrimaryKeyValue + "]: " + value.Value;
        }
    }
}
