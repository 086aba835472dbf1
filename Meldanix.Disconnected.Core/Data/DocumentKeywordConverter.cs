/*
 * Describes a document keyword by its document ID, its keyword type ID and the value that
 * GetDecryptedValue returns for its RawValue field.
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class DocumentKeywordConverter : GenericConverter<DocumentKeyword>
    {
        protected override string GenerateFormattedDescriptionString(DocumentKeyword value, CultureInfo culture)
        {
            return string.Format(culture, "DocID: {0}; KT: {1}; {2}", value.DocumentID, value.KeywordTypeID, value.GetDecryptedValue("RawValue"));
        }
    }
}
