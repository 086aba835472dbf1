/*
 * A mapping of kind EmailMapping: MetadataType picks the message property, and EmailArgument is an
 * optional string saved as the "argument" attribute.
 */
namespace Meldanix.Common.Core.Email.Mapping
{
    public class EmailPropertyMapping : PropertyMapping
    {
        public EmailPropertyMapping()
            : base(MappingType.EmailMapping)
        {
        }

        public string EmailArgument { get; set; }
        public Meldanix.Common.Core.Email.Mapping.EmailMetadataType MetadataType { get; set; }
    }
}
