/*
 * Describes a folio-document link by its two IDs. For example, FolioID 5 and DocumentID 90 give
 * "Folio: 5, Document: 90".
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class FolioDocumentConverter : GenericConverter<FolioDocument>
    {
        protected override string GenerateFormattedDescriptionString(FolioDocument value, CultureInfo culture)
        {
            return string.Format(culture, "Folio: {0}, Document: {1}", value.FolioID, value.DocumentID);
        }
    }
}
