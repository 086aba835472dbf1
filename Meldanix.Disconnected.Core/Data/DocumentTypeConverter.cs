/*
 * Shows a document type as its Name alone in string conversions; the culture argument is not used.
 */
using Meldanix.Disconnected.Core.Data;
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class DocumentTypeConverter : GenericConverter<DocumentType>
    {
        protected override string GenerateFormattedDescriptionString(DocumentType value, CultureInfo culture)
        {
            return value.Name;
        }
    }
}
