/*
 * Describes the pairing of a document type with a keyword type as two IDs joined by ⇔. For
 * example, "12 ⇔ 40".
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class DocumentTypeKeywordTypeConverter : GenericConverter<DocumentTypeKeywordType>
    {
        protected override string GenerateFormattedDescriptionString(DocumentTypeKeywordType value, CultureInfo culture)
        {
            return string.Format(culture, "{0} ⇔ {1}", value.DocumentTypeID, value.KeywordTypeID);
        }
    }
}
