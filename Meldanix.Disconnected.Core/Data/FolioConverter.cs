/*
 * Shows a briefcase folio as its Name alone whenever GenericConverter converts it to a string.
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class FolioConverter : GenericConverter<Briefcase.FolioDataObject>
    {
        protected override string GenerateFormattedDescriptionString(Briefcase.FolioDataObject folio, CultureInfo culture)
        {
            return folio.Name;
        }
    }
}
