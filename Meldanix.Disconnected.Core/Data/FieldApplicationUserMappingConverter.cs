/*
 * Describes a user mapping for a field application as its FieldAppID, followed by the external
 * user name and the user ID it maps to.
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class FieldApplicationUserMappingConverter : GenericConverter<FieldApplicationUserMapping>
    {
        protected override string GenerateFormattedDescriptionString(FieldApplicationUserMapping value, CultureInfo culture)
        {
            return string.Format(culture, "{0}: {1} -> {2}", value.FieldAppID, value.ExternalUserName, value.OnBaseUserID);
        }
    }
}
