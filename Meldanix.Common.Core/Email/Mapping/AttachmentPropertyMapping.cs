namespace Meldanix.Common.Core.Email.Mapping
{
    public class AttachmentPropertyMapping : IPropertyMapping
    {
        public MappingType MappingType { get; set; } = MappingType.Attachment;
        public AttachmentMetadataType MetadataType { get; set; }
        public string PropertyName { get; set; }
        public PropertyType PropertyType { get; set; }
    }
}
