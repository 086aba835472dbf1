/*
 * Describes an obsolete document data object by its name, followed by its current version,
 * revision and rendition IDs. For example, "Invoice (Ver.:7, Rev.:2, Rend.:0)".
 */
using System;
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class DocumentConverter : GenericConverter<Data.Obsolete.DocumentDataObject>
    {
        protected override string GenerateFormattedDescriptionString(Data.Obsolete.DocumentDataObject doc, CultureInfo culture)
        {
            return string.Format(culture, "{0} (Ver.:{1}, Rev.:{2}, Rend.:{3})", doc.Name, doc.CurrentVersionID, doc.CurrentRevisionID, doc.CurrentRenditionID);
        }
    }
}
