/*
 * Adds one to Page for display, so a Page of 0 shows as "Pg. 1". The document, revision and
 * rendition IDs are shown beside it.
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class DocumentPageConverter : GenericConverter<DocumentPageDataObject>
    {
        protected override string GenerateFormattedDescriptionString(DocumentPageDataObject value, CultureInfo culture)
        {
            return string.Format(culture, "DocID: {0}, Pg. {1} (Rev. {2}, Rend. {3})", value.DocumentID, value.Page + 1, value.RevisionID, value.RenditionID);
        }
    }
}
