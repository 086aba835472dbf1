/*
 * Shows a file type data object as its Name alone in string conversions; the culture is unused.
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class FileTypeConverter : GenericConverter<FileTypeDataObject>
    {
        protected override string GenerateFormattedDescriptionString(FileTypeDataObject value, CultureInfo culture)
        {
            return value.Name;
        }
    }
}
