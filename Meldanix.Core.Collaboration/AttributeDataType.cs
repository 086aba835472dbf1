/*
 * Attribute value types, numbered from 1, so zero matches no member.
 */
namespace Meldanix.Core.Collaboration
{
    public enum AttributeDataType
    {
        Integer = 1,
        String = 2,
        DateTime = 3
    }
}
