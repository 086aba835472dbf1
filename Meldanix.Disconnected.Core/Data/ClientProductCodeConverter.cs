/*
 * Describes a client product code as its name and its value joined by a colon, formatted with the
 * caller's culture.
 */
using System.Globalization;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class ClientProductCodeConverter : GenericConverter<ClientProductCode>
    {
        protected override string GenerateFormattedDescriptionString(ClientProductCode value, CultureInfo culture)
        {
            return string.Format(culture, "{0}: {1}", value.Name, value.Value);
        }
    }
}
