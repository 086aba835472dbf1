/*
 * Describes a client privilege as "Name: Value" text, using the culture that the caller passes to
 * ConvertTo.
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class ClientPrivilegeConverter : GenericConverter<ClientPrivilege>
    {
        protected override string GenerateFormattedDescriptionString(ClientPrivilege value, CultureInfo culture)
        {
            return string.Format(culture, "{0}: {1}", value.Name, value.Value);
        }
    }
}
