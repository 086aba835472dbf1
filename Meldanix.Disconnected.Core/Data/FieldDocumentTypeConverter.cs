/*
 * Describes a field document type as its FieldAppID and ItemTypeNum separated by a colon,
 * formatting the numbers with the caller's culture.
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class FieldDocumentTypeConverter : GenericConverter<FieldDocumentType>
    {
        protected override string GenerateFormattedDescriptionString(FieldDocumentType value, CultureInfo culture)
        {
            return string.Format(culture, "{0}: {1}", value.FieldAppID, value.ItemTypeNum);
        }
    }
}
