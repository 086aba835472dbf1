using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class FolderTypePrivilegeConverter : GenericConverter<FolderTypePrivilege>
    {
        /// <summary>
        /// Generate the string description of the FolderTypePrivilege
        /// </summary>
        /// <param name="value">The FolderTypePrivilege object</param>
        /// <param name="culture">The culture info</param>
        protected override string GenerateFormattedDescriptionString(FolderTypePrivilege value, CultureInfo culture)
        {
            // Name and folder type ID joined by a comma, then the value, e.g. "name,7: value". The
            // ID keeps the same name apart across folder types.
            return string.Format(culture, "{0},{1}: {2}", value.Name, value.FolderTypeId, value.Value);
        }
    }
}
