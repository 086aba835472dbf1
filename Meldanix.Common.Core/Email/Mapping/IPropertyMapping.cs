namespace Meldanix.Common.Core.Email.Mapping
{
    public interface IPropertyMapping
    {
        object MappingType { get; set; }
        string PropertyName { get; set; }
        object PropertyType { get; set; }
    }
}
