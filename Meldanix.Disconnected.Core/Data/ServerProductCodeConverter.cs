/*
 * Describes a server product code as its name and its value joined by a colon, formatted with the
 * culture passed in.
 */
using System.Globalization;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class ServerProductCodeConverter : GenericConverter<ServerProductCode>
    {
        protected override string GenerateFormattedDescriptionString(ServerProductCode value, CultureInfo culture)
        {
            return string.Format(culture, "{0}: {1}", value.Name, value.Value);
        }
    }
}
