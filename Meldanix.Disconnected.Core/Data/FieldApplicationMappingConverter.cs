/*
 * Describes a field application mapping as FieldAppID and mapping type, then the external name,
 * with -> pointing to the internal ID it maps to.
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class FieldApplicationMappingConverter : GenericConverter<FieldApplicationMapping>
    {
        protected override string GenerateFormattedDescriptionString(FieldApplicationMapping value, CultureInfo culture)
        {
            return string.Format(culture, "{0}: {1}, {2} -> {3}", value.FieldAppID, value.MappingType, value.ExternalName, value.InternalID);
        }
    }
}
