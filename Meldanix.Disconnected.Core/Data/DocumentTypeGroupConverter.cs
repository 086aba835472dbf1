/*
 * Shows a document type group as its Name alone whenever GenericConverter converts one to a
 * string.
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class DocumentTypeGroupConverter : GenericConverter<DocumentTypeGroup>
    {
        protected override string GenerateFormattedDescriptionString(DocumentTypeGroup documentTypeGroup, CultureInfo culture)
        {
            return documentTypeGroup.Name;
        }
    }
}
