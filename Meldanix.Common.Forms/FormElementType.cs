/*
 * Names three kinds of form element, numbered 0 to 2 in declaration order.
 */
namespace Meldanix.Common.Forms
{
    public enum FormElementType
    {
        Button,
        ReverseLookup,
        AutoFill
    }
}
