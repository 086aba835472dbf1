using System;
using System.Globalization;

namespace Meldanix.Common
{
    /// <summary>
    /// Conversions and flag tests shared by the product's code.
    /// </summary>
    public static class OnBaseUtility
    {
        /// <summary>
        /// Converts a number, enum, character or numeric string to an int, as
        /// <see cref="Convert.ToInt32(object, IFormatProvider)"/> does with the invariant culture:
        /// null gives 0, fractions are rounded to the nearest (even) integer, and values out of
        /// range throw an <see cref="OverflowException"/>. Callers also call it on a value
        /// (<c>id.ConvertToInt32()</c>).
        /// </summary>
        public static int ConvertToInt32(this object value)
        {
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts a number, enum, character or numeric string to a uint, as
        /// <see cref="Convert.ToUInt32(object, IFormatProvider)"/> does with the invariant culture.
        /// </summary>
        public static uint ConvertToUInt32(object value)
        {
            return Convert.ToUInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Casts a long to an int; a value out of the int range throws an
        /// <see cref="OverflowException"/> rather than wrapping.
        /// </summary>
        public static int CastToInt32(this long value)
        {
            return checked((int)value);
        }

        /// <summary>
        /// Casts a floating-point value to an int, dropping the fraction; a value out of the int
        /// range throws an <see cref="OverflowException"/>.
        /// </summary>
        public static int CastToInt32(double value)
        {
            return checked((int)value);
        }

        /// <summary>
        /// True when every bit of <paramref name="flag"/> is set in <paramref name="bitField"/>.
        /// </summary>
        public static bool IsFlagSet(long bitField, long flag)
        {
            return FlagUtility.IsFlagSet(bitField, flag);
        }

        /// <summary>
        /// True when every bit of <paramref name="flag"/> is set in <paramref name="bitField"/>.
        /// </summary>
        public static bool IsFlagSet<T>(long bitField, T flag) where T : struct, IConvertible
        {
            return FlagUtility.IsFlagSet(bitField, flag);
        }

        /// <summary>
        /// True when every bit of <paramref name="flag"/> is set in <paramref name="bitField"/>.
        /// </summary>
        public static bool IsFlagSet<T>(T bitField, T flag) where T : struct, IConvertible
        {
            return FlagUtility.IsFlagSet(bitField, flag);
        }

        /// <summary>
        /// Returns <paramref name="bitField"/> with the bits of <paramref name="flag"/> set when
        /// <paramref name="on"/> is true, or cleared when it is false.
        /// </summary>
        public static long SetFlag<T>(long bitField, T flag, bool on) where T : struct, IConvertible
        {
            return FlagUtility.SetFlag(bitField, flag, on);
        }
    }
}
