namespace Meldanix.Common.Core.Email.Mapping
{
    /// <summary>
    /// One mapping of a task configuration's PropertyMappings; MappingType tells which kind
    /// (KeywordPropertyMapping, AttachmentPropertyMapping, EmailPropertyMapping) it is.
    /// </summary>
    public abstract class PropertyMapping : IPropertyMapping
    {
        protected PropertyMapping(MappingType mappingType)
        {
            MappingType = mappingType;
        }

        public MappingType MappingType { get; set; }
        public string PropertyName { get; set; }
        public PropertyType PropertyType { get; set; }
    }
}
