/*
 * Describes a field application import type by its FieldAppID, its Category and the name of its
 * document type.
 */
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;
using System.Globalization;
using System.ComponentModel;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class FieldApplicationImportTypeConverter : GenericConverter<FieldApplicationImportType>
    {
        protected override string GenerateFormattedDescriptionString(FieldApplicationImportType value, CultureInfo culture)
        {
            string docTypeName = "UNKNOWN";
            // The document type name is read only while a current data context exists; without
            // one, the text shows UNKNOWN.
            if (OnBaseDataContext.Current != null)
            {
                docTypeName = value.DocumentType.Name;
            }
            // Category ({2}) is printed before the quoted type name ({1}), giving text such as "3:
            // Inbound, 'Invoice'".
            return string.Format(culture, "{0}: {2}, '{1}'", value.FieldAppID, docTypeName, value.Category);
        }
    }
}
