/*
 * Same wrapper as LongId, with a type parameter that no member uses. It only makes LongId<A> and
 * LongId<B> different types. Parsing, equality, hashing, ordering, formatting and IConvertible all
 * forward to the wrapped long. Conversions run implicitly to long and to LongId, and need a cast
 * from either. Moving an ID between two type arguments needs an explicit pass through one of
 * these, such as (LongId<B>)(LongId)a.
 */
using System;
using System.Globalization;

namespace Meldanix.Core.Unity.Utilities
{
    /// <summary>
    /// TObject only tags the identifier. Two tags with the same number are still distinct,
    /// non-interchangeable types.
    /// </summary>
    [Serializable]
    internal struct LongId<TObject> : IEquatable<LongId<TObject>>, IComparable<LongId<TObject>>, IComparable, IConvertible, IFormattable
    {
        /// <summary>
        /// Zero here too, so MinValue equals default(LongId&lt;TObject&gt;). The constructor stores
        /// negatives as given.
        /// </summary>
        private const long MinLongValue = 0;
        private const long MaxLongValue = 9223372036854775807;

        public static readonly LongId<TObject> MinValue = new LongId<TObject>(MinLongValue);
        public static readonly LongId<TObject> MaxValue = new LongId<TObject>(MaxLongValue);

        private readonly long _value;
        private long Value { get { return _value; } }

        public LongId(long value)
        {
            _value = value;
        }

        #region Parsers

        public static LongId<TObject> Parse(string value)
        {
            return new LongId<TObject>(Int64.Parse(value));
        }

        public static LongId<TObject> Parse(string value, NumberStyles style)
        {
            return new LongId<TObject>(Int64.Parse(value, style));
        }

        public static LongId<TObject> Parse(string value, IFormatProvider provider)
        {
            return new LongId<TObject>(Int64.Parse(value, provider));
        }

        public static LongId<TObject> Parse(string value, NumberStyles style, IFormatProvider provider)
        {
            return new LongId<TObject>(Int64.Parse(value, style, provider));
        }

        /// <summary>
        /// A failed parse leaves the result at its default value 0, the same as MinValue, so
        /// callers must test the boolean.
        /// </summary>
        public static bool TryParse(string value, out LongId<TObject> result)
        {
            long numericResult;
            bool success = Int64.TryParse(value, out numericResult);
            result = success ? new LongId<TObject>(numericResult) : default(LongId<TObject>);
            return success;
        }

        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out LongId<TObject> result)
        {
            long numericResult;
            bool success = Int64.TryParse(value, style, provider, out numericResult);
            result = success ? new LongId<TObject>(numericResult) : default(LongId<TObject>);
            return success;
        }

        #endregion

        #region Equality Checks and Hash Code

        /// <summary>
        /// Only the same closed type matches. A LongId&lt;B&gt; or a plain LongId with the same
        /// number returns false.
        /// </summary>
        public override bool Equals(object other)
        {
            return other is LongId<TObject> && Equals((LongId<TObject>)other);
        }

        public override int GetHashCode()
        {
            // Hashes like the wrapped long, so IDs with different tags but the same number share a
            // hash code while staying unequal.
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public bool Equals(LongId<TObject> other)
        {
            return this == other;
        }

        #endregion

        #region IComparable

        public int CompareTo(LongId<TObject> other)
        {
            return Value.CompareTo(other.Value);
        }

        /// <summary>
        /// Casts to this exact closed type, so objects carrying another tag are not accepted.
        /// </summary>
        public int CompareTo(object other)
        {
            long valueOther = ((LongId<TObject>)other).Value;
            return Value.CompareTo(valueOther);
        }

        #endregion

        #region IConvertible

        /// <summary>
        /// Reports Int64, so Convert treats the value as a long.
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
        /// Out-of-range narrowing throws OverflowException, as in Int64. Example: -1 to byte
        /// throws.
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
        /// Throws InvalidCastException, as Int64 does for DateTime.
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
        /// Forwards format and provider straight to the long's formatting.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return Value.ToString(format, formatProvider);
        }

        #region Cast Functions

        /// <summary>
        /// Explicit so an untagged number needs a visible cast to gain a tag.
        /// </summary>
        public static explicit operator LongId<TObject>(long id)
        {
            return new LongId<TObject>(id);
        }

        public static implicit operator long(LongId<TObject> id)
        {
            return id.Value;
        }

        /// <summary>
        /// The source LongId reaches the constructor through its own implicit conversion to long.
        /// </summary>
        public static explicit operator LongId<TObject>(LongId id)
        {
            return new LongId<TObject>(id);
        }

        /// <summary>
        /// Implicit because dropping the tag loses nothing: the number carries over unchanged.
        /// </summary>
        public static implicit operator LongId(LongId<TObject> id)
        {
            return new LongId(id.Value);
        }

        #endregion

        #region Operator Overrides

        /// <summary>
        /// Compares numbers only. Two different tags cannot be compared directly because they are
        /// different types.
        /// </summary>
        public static bool operator ==(LongId<TObject> value, LongId<TObject> other)
        {
            return value.Value == other.Value;
        }

        public static bool operator !=(LongId<TObject> value, LongId<TObject> other)
        {
            return !(value == other);
        }

        #endregion
    }
}
