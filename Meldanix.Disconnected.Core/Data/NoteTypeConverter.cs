/*
 * Shows a note type data object as its Name alone whenever GenericConverter converts it to a
 * string.
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class NoteTypeConverter : GenericConverter<NoteTypeDataObject>
    {
        protected override string GenerateFormattedDescriptionString(NoteTypeDataObject value, CultureInfo culture)
        {
            return value.Name;
        }
    }
}
