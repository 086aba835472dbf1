/*
 * The common contract of every property mapping: its kind, the target property's name, and whether
 * it takes one value or many.
 */
namespace Meldanix.Common.Core.Email.Mapping
{
    public interface IPropertyMapping
    {
        MappingType MappingType { get; set; }
        string PropertyName { get; set; }
        PropertyType PropertyType { get; set; }
    }
}
