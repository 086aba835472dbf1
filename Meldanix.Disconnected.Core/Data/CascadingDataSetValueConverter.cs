/*
 * Renders a cascading data set value as one debugger string. For example, LocalID 5, ParentID 3,
 * RawValue A, Level 1 and Sequence 2 give "5: 3 → A @1,2".
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class CascadingDataSetValueConverter : GenericConverter<CascadingDataSetValue>
    {
        protected override string GenerateFormattedDescriptionString(CascadingDataSetValue value, CultureInfo culture)
        {
            return string.Format(culture, "{0}: {1} → {2} @{3},{4}", value.LocalID, value.ParentID, value.RawValue, value.Level, value.Sequence);
        }
    }
}
