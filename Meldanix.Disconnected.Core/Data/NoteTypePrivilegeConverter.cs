using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class NoteTypePrivilegeConverter : GenericConverter<NoteTypePrivilege>
    {
        /// <summary>
        /// Generate the string description of the NoteTypePrivilege
        /// </summary>
        /// <param name="value">The NoteTypePrivilege object</param>
        /// <param name="culture">The culture info</param>
        protected override string GenerateFormattedDescriptionString(NoteTypePrivilege value, CultureInfo culture)
        {
            // Note type ID and value only. The privilege name is not included, so privileges on
            // one note type read alike.
            return string.Format(culture, "{0}: {1}", value.NoteTypeId, value.Value);
        }
    }
}
