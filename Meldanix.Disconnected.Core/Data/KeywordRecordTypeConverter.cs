/*
 * Describes an obsolete keyword record type data object as its DocumentTypeID, followed by a colon
 * and its RecordType, formatted with the caller's culture.
 */
using System;
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class KeywordRecordTypeConverter : GenericConverter<Data.Obsolete.KeywordRecordTypeDataObject>
    {
        protected override string GenerateFormattedDescriptionString(Data.Obsolete.KeywordRecordTypeDataObject keywordRecordType, CultureInfo culture)
        {
            return string.Format(culture, "{0}: {1}", keywordRecordType.DocumentTypeID, keywordRecordType.RecordType);
        }
    }
}
