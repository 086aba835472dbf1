/*
 * Describes a keyword set by FieldAppID, then keyset ID and primary keyword type ID joined by a
 * dot, then display and query keyword type IDs. For example, "3: 7.40, 41, 42".
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class FieldApplicationKeywordSetConverter : GenericConverter<FieldApplicationKeywordSet>
    {
        protected override string GenerateFormattedDescriptionString(FieldApplicationKeywordSet faks, CultureInfo culture)
        {
            return string.Format(culture, "{0}: {1}.{2}, {3}, {4}", faks.FieldAppID, faks.KeysetID, faks.KeysetPrimaryKeywordTypeID, faks.KeysetDisplayKeywordTypeID,
                faks.KeysetQueryKeywordTypeID);
        }
    }
}
