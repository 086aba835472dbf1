namespace Meldanix.Common.Core.Email.Mapping
{
    public class EmailPropertyMapping : IPropertyMapping
    {
        public string EmailArgument { get; set; }
        public MappingType MappingType { get; set; } = MappingType.EmailMapping;
        public Meldanix.Common.Core.Email.Mapping.EmailMetadataType MetadataType { get; set; }
        public string PropertyName { get; set; }
        public PropertyType PropertyType { get; set; }
    }
}
