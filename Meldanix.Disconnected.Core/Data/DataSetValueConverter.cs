/*
 * Shows a data set value as its RawValue alone; the culture argument is not used.
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class DataSetValueConverter : GenericConverter<DataSetValue>
    {
        protected override string GenerateFormattedDescriptionString(DataSetValue value, CultureInfo culture)
        {
            return value.RawValue;
        }
    }
}
