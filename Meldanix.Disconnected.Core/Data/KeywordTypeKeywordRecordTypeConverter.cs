/*
 * Describes the link row as document type ID, then keyword type ID and keyword record type ID. For
 * example, IDs 12, 40 and 3 give "12: 40, 3".
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class KeywordTypeKeywordRecordTypeConverter : GenericConverter<KeywordTypeKeywordRecordTypeDataObject>
    {
        protected override string GenerateFormattedDescriptionString(KeywordTypeKeywordRecordTypeDataObject value, CultureInfo culture)
        {
            return string.Format(culture, "{0}: {1}, {2}", value.DocumentTypeID, value.KeywordTypeID, value.KeywordRecordTypeID);
        }
    }
}
