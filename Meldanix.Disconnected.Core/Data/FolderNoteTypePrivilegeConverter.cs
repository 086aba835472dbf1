using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class FolderNoteTypePrivilegeConverter : GenericConverter<FolderNoteTypePrivilege>
    {
        /// <summary>
        /// Generate the string description of the FolderNoteTypePrivilege
        /// </summary>
        /// <param name="value">The FolderNoteTypePrivilege object</param>
        /// <param name="culture">The culture info</param>
        protected override string GenerateFormattedDescriptionString(FolderNoteTypePrivilege value, CultureInfo culture)
        {
            // Unlike folder type privileges, no name is shown. Only the note type ID and value
            // appear, so privileges on one note type read alike.
            return string.Format(culture, "{0}: {1}", value.NoteTypeId, value.Value);
        }
    }
}
