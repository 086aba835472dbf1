/*
 * Wraps a 64-bit integer in its own value type. A long becomes a LongId only through the
 * constructor, Parse, TryParse or an explicit cast, while a LongId converts back to long
 * implicitly. Parsing, equality, hashing, ordering, formatting and every IConvertible conversion
 * forward to the wrapped long, so the wrapper behaves like its number in each of these.
 */
using System;
using System.Globalization;

namespace Meldanix.Core.Unity.Utilities
{
    /// <summary>
    /// The struct is serializable through its single readonly long field.
    /// </summary>
    [Serializable]
    internal struct LongId : IEquatable<LongId>, IComparable<LongId>, IComparable, IConvertible, IFormattable
    {
        /// <summary>
        /// MinValue is zero, the same as default(LongId). The constructor stores any long, so
        /// negative values can still be held.
        /// </summary>
        private const long MinLongValue = 0;
        /// <summary>
        /// Equal to long.MaxValue.
        /// </summary>
        private const long MaxLongValue = 9223372036854775807;

        public static readonly LongId MinValue = new LongId(MinLongValue);
        public static readonly LongId MaxValue = new LongId(MaxLongValue);

        private readonly long _value;
        private long Value { get { return _value; } }

        /// <summary>
        /// The only place the value is set. Because the field is readonly, an instance never
        /// changes after construction.
        /// </summary>
        public LongId(long value)
        {
            _value = value;
        }

        #region Parsers

        /// <summary>
        /// Failures surface exactly as they do from Int64.Parse, for example a format or overflow
        /// exception.
        /// </summary>
        public static LongId Parse(string value)
        {
            return new LongId(Int64.Parse(value));
        }

        public static LongId Parse(string value, NumberStyles style)
        {
            return new LongId(Int64.Parse(value, style));
        }

        public static LongId Parse(string value, IFormatProvider provider)
        {
            return new LongId(Int64.Parse(value, provider));
        }

        public static LongId Parse(string value, NumberStyles style, IFormatProvider provider)
        {
            return new LongId(Int64.Parse(value, style, provider));
        }

        /// <summary>
        /// On failure the result is default, whose value 0 equals MinValue. Example: "abc" returns
        /// false with a result of 0, so the return value, not the result, tells whether parsing
        /// worked.
        /// </summary>
        public static bool TryParse(string value, out LongId result)
        {
            long numericResult;
            bool success = Int64.TryParse(value, out numericResult);
            result = success ? new LongId(numericResult) : default(LongId);
            return success;
        }

        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out LongId result)
        {
            long numericResult;
            bool success = Int64.TryParse(value, style, provider, out numericResult);
            result = success ? new LongId(numericResult) : default(LongId);
            return success;
        }

        #endregion

        #region Equality Checks and Hash Code

        /// <summary>
        /// Matches only a boxed LongId. A boxed long holding the same number compares unequal.
        /// </summary>
        public override bool Equals(object other)
        {
            return other is LongId && Equals((LongId)other);
        }

        /// <summary>
        /// Uses the long's hash code, so equal IDs hash alike and the type works as a dictionary
        /// key.
        /// </summary>
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// Delegates to the == operator, which compares the wrapped values.
        /// </summary>
        public bool Equals(LongId other)
        {
            return this == other;
        }

        #endregion

        #region IComparable

        public int CompareTo(LongId other)
        {
            return Value.CompareTo(other.Value);
        }

        public int CompareTo(object other)
        {
            long valueOther = ((LongId)other).Value;
            return Value.CompareTo(valueOther);
        }

        #endregion
        #region IConvertible

        /// <summary>
        /// Reports Int64, so Convert-based code treats a LongId as a long.
        /// </summary>
        TypeCode IConvertible.GetTypeCode()
        {
            return ((IConvertible)Value).GetTypeCode();
        }

        bool IConvertible.ToBoolean(IFormatProvider provider)
        {
            return ((IConvertible)Value).ToBoolean(provider);
        }

        /// <summary>
        /// Narrowing conversions follow Int64's rules and throw OverflowException when the value
        /// does not fit. Example: 300 to byte throws.
        /// </summary>
        byte IConvertible.ToByte(IFormatProvider provider)
        {
            return ((IConvertible)Value).ToByte(provider);
        }

        char IConvertible.ToChar(IFormatProvider provider)
        {
            return ((IConvertible)Value).ToChar(provider);
        }

        /// <summary>
        /// Int64 does not convert to DateTime, so this throws InvalidCastException.
        /// </summary>
        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            return ((IConvertible)Value).ToDateTime(provider);
        }

        decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            return ((IConvertible)Value).ToDecimal(provider);
        }

        double IConvertible.ToDouble(IFormatProvider provider)
        {
            return ((IConvertible)Value).ToDouble(provider);
        }

        short IConvertible.ToInt16(IFormatProvider provider)
        {
            return ((IConvertible)Value).ToInt16(provider);
        }

        int IConvertible.ToInt32(IFormatProvider provider)
        {
            return ((IConvertible)Value).ToInt32(provider);
        }

        long IConvertible.ToInt64(IFormatProvider provider)
        {
            return ((IConvertible)Value).ToInt64(provider);
        }

        sbyte IConvertible.ToSByte(IFormatProvider provider)
        {
            return ((IConvertible)Value).ToSByte(provider);
        }

        float IConvertible.ToSingle(IFormatProvider provider)
        {
            return ((IConvertible)Value).ToSingle(provider);
        }

        /// <summary>
        /// Public, and also serves as the IConvertible.ToString implementation.
        /// </summary>
        public string ToString(IFormatProvider provider)
        {
            return ((IConvertible)Value).ToString(provider);
        }

        object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            return ((IConvertible)Value).ToType(conversionType, provider);
        }

        ushort IConvertible.ToUInt16(IFormatProvider provider)
        {
            return ((IConvertible)Value).ToUInt16(provider);
        }

        uint IConvertible.ToUInt32(IFormatProvider provider)
        {
            return ((IConvertible)Value).ToUInt32(provider);
        }

        ulong IConvertible.ToUInt64(IFormatProvider provider)
        {
            return ((IConvertible)Value).ToUInt64(provider);
        }

        #endregion

        /// <summary>
        /// Example: 1234567 with format "N0" and the invariant culture gives "1,234,567".
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return Value.ToString(format, formatProvider);
        }

        #region Cast Functions

        /// <summary>
        /// Explicit, so a plain number never turns into an ID without a visible cast.
        /// </summary>
        public static explicit operator LongId(long id)
        {
            return new LongId(id);
        }

        /// <summary>
        /// Implicit, so a LongId can be passed wherever a long is expected. Comparing against a raw
        /// long then uses ordinary long equality.
        /// </summary>
        public static implicit operator long(LongId id)
        {
            return id.Value;
        }

        #endregion

        #region Operator Overrides
        /// <summary>
        /// Compares only the wrapped numbers.
        /// </summary>
        public static bool operator ==(LongId value, LongId other)
        {
            return value.Value == other.Value;
        }

        public static bool operator !=(LongId value, LongId other)
        {
            return !(value == other);
        }

        #endregion
    }
}
