/*
 * Describes a note as its DocumentID and Title joined by a comma. The ID goes through ToString,
 * not through the passed culture.
 */
using System.Globalization;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class NoteConverter : GenericConverter<NoteDataObject>
    {
        protected override string GenerateFormattedDescriptionString(NoteDataObject value, CultureInfo culture)
        {
            return value.DocumentID.ToString() + ", " + value.Title;
        }
    }
}
