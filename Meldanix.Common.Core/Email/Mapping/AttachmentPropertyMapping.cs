/*
 * The constructor fixes MappingType to Attachment, and MetadataType chooses which
 * AttachmentMetadataType the mapping uses.
 */
namespace Meldanix.Common.Core.Email.Mapping
{
    public class AttachmentPropertyMapping : PropertyMapping
    {
        public AttachmentPropertyMapping()
            : base(MappingType.Attachment)
        {
        }

        public AttachmentMetadataType MetadataType { get; set; }
    }
}
