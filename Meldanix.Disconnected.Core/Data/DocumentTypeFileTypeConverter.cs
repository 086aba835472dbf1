/*
 * Describes a document type to file type link as two IDs joined by an arrow. For example,
 * DocumentTypeID 12 and FileTypeID 2 give "12 → 2".
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class DocumentTypeFileTypeConverter : GenericConverter<DocumentTypeFileType>
    {
        protected override string GenerateFormattedDescriptionString(DocumentTypeFileType documentTypeFileType, CultureInfo culture)
        {
            return string.Format(culture, "{0} → {1}", documentTypeFileType.DocumentTypeID, documentTypeFileType.FileTypeID);
        }
    }
}
