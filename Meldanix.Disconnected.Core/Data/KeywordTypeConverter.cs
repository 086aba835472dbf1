/*
 * Shows an obsolete keyword type data object as its Name alone when converted to a string; the
 * culture argument goes unused.
 */
using System;
using System.Globalization;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class KeywordTypeConverter : GenericConverter<Data.Obsolete.KeywordTypeDataObject>
    {
        protected override string GenerateFormattedDescriptionString(Data.Obsolete.KeywordTypeDataObject value, CultureInfo culture)
        {
            return value.Name;
        }
    }
}
