/*
 * Try-pattern formatting of an attribute's value: returns success, result via out.
 */
namespace Meldanix.WorkView
{
    public partial interface IXmlFormatProvider
    {
        bool TryGetFormattedValue(IAttribute attributeData, object valueToFormat, out object formattedValue);
    }
}
