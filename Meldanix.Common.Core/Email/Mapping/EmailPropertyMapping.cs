namespace Meldanix.Common.Core.Email.Mapping
{
    public class EmailPropertyMapping
    {
        public string EmailArgument { get; set; }
        public Meldanix.Common.Core.Email.Mapping.EmailMetadataType MetadataType { get; set; }
        public string PropertyName { get; set; }
        public object PropertyType { get; set; }
    }
}
