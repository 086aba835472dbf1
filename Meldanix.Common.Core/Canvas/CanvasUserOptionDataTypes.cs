/*
 * Eight user option data type names, numbered 0 to 7 in declaration order.
 */
namespace Meldanix.Common.Core.Canvas
{
    public enum CanvasUserOptionDataTypes
    {
        CharType,
        BooleanType,
        IntType,
        EpochDateType,
        Int,
        Boolean,
        DateTime,
        Char
    }
}
