/*
 * Declares the value rules that expressions use. Each arithmetic operation and comparison pairs a
 * Can method, which checks a pair of type codes, with a method that works on the values
 * themselves. Unary not and negation and conversion to boolean complete the set.
 */
using System;

namespace Meldanix.Expressions
{
    /// <summary>
    /// The arithmetic, comparison and conversion rules of expression values.
    /// </summary>
    public interface IVariantAPI
    {
        bool CanAdd(TypeCode left, TypeCode right);
        object Add(object left, object right);

        bool CanSubtract(TypeCode left, TypeCode right);
        object Subtract(object left, object right);

        bool CanMultiply(TypeCode left, TypeCode right);
        object Multiply(object left, object right);

        bool CanDivide(TypeCode left, TypeCode right);
        object Divide(object left, object right);

        bool CanModulo(TypeCode left, TypeCode right);
        object Modulo(object left, object right);

        bool CanCompare(TypeCode left, TypeCode right);
        /// <summary>
        /// Only Compare and the two equality tests take ignoreCase; the four ordering tests below
        /// have no case option.
        /// </summary>
        VariantCompareResult Compare(object left, object right, bool ignoreCase);

        bool IsEqual(object left, object right, bool ignoreCase);
        bool IsNotEqual(object left, object right, bool ignoreCase);
        bool IsLessThan(object left, object right);
        bool IsLessThanOrEqual(object left, object right);
        bool IsGreaterThan(object left, object right);
        bool IsGreaterThanOrEqual(object left, object right);

        object NotObject(object value);
        object NegObject(object value);

        /// <summary>
        /// Boolean conversion is overloaded for any object and for a string.
        /// </summary>
        bool ToBoolean(object value);
        bool ToBoolean(string value);
    }
}
