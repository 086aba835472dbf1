using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class DocumentTypePrivilegeConverter : GenericConverter<DocumentTypePrivilege>
    {
        /// <summary>
        /// Generate the string description of the DocumentTypePrivilege
        /// </summary>
        /// <param name="value">The DocumentTypePrivilege object</param>
        /// <param name="culture">The culture info</param>
        protected override string GenerateFormattedDescriptionString(DocumentTypePrivilege value, CultureInfo culture)
        {
            // Name and document type ID joined by a comma, then the value, e.g. "name,12: value".
            // The ID keeps the same name apart across types.
            return string.Format(culture, "{0},{1}: {2}", value.Name, value.DocumentTypeId, value.Value);
        }
    }
}
