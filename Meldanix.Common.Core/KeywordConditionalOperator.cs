/*
 * Comparisons a keyword condition can use, numbered from zero in declared order, with IsEqual as
 * zero.
 */
namespace Meldanix.Common.Core
{
    public enum KeywordConditionalOperator
    {
        IsEqual,
        IsNull,
        IsNotNull,
        Contains,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        IsNot,
    }
}
