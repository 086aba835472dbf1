namespace Meldanix.Common.Core.Email.Mapping
{
    public class AttachmentPropertyMapping
    {
        public object MetadataType { get; set; }
        public string PropertyName { get; set; }
    }
}
