/*
 * Describes a keyword set data row by its field application and primary key pair, and appends the
 * secondary pair only when the row uses one.
 */
using Meldanix.Disconnected.Core.Data;
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class FieldApplicationKeywordSetDataConverter : GenericConverter<FieldApplicationKeywordSetData>
    {
        protected override string GenerateFormattedDescriptionString(FieldApplicationKeywordSetData value, CultureInfo culture)
        {
            string formatString = string.Format(culture, "{0}: {1} = {2}", value.FieldAppID, value.PrimaryKeyTypeID, value.PrimaryKeyValue);
            // For example, FieldAppID 3, primary 40 = A and secondary 41 = B give "3: 40 = A; 41 =
            // B". Without a secondary key the text ends after "A".
            if (value.UsesSecondaryKeyTypeID)
            {
                formatString = string.Format(culture, "{0}; {1} = {2}", formatString, value.SecondaryKeyTypeID, value.SecondaryKeyValue);
            }
            return formatString;
        }
    }
}
