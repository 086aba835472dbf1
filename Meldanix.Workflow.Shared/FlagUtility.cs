using System;

namespace Meldanix.Workflow.Shared
{
    /// <summary>
    /// Tests and sets flags in the bit fields of the workflow objects (the long flag columns or
    /// flag enums); the flags are enum values or longs. The methods can also be called as
    /// extension methods on the bit field (<c>flags.IsFlagSet(SomeFlags.Value)</c>).
    /// </summary>
    public static class FlagUtility
    {
        /// <summary>
        /// True when every bit of <paramref name="flag"/> is set in <paramref name="bitField"/>.
        /// </summary>
        public static bool IsFlagSet(this long bitField, long flag)
        {
            return (bitField & flag) == flag;
        }

        /// <summary>
        /// True when every bit of <paramref name="flag"/> is set in <paramref name="bitField"/>.
        /// </summary>
        public static bool IsFlagSet<T>(this long bitField, T flag) where T : struct, IConvertible
        {
            return IsFlagSet(bitField, flag.ToInt64(null));
        }

        /// <summary>
        /// True when every bit of <paramref name="flag"/> is set in <paramref name="bitField"/>.
        /// </summary>
        public static bool IsFlagSet<T>(this T bitField, T flag) where T : struct, IConvertible
        {
            return IsFlagSet(bitField.ToInt64(null), flag.ToInt64(null));
        }

        /// <summary>
        /// Returns <paramref name="bitField"/> with the bits of <paramref name="flag"/> set when
        /// <paramref name="set"/> is true, or cleared when it is false. All other bits are kept.
        /// </summary>
        public static long SetFlag(this long bitField, long flag, bool set)
        {
            return set ? bitField | flag : bitField & ~flag;
        }

        /// <summary>
        /// Returns <paramref name="bitField"/> with the bits of <paramref name="flag"/> set when
        /// <paramref name="value"/> is true, or cleared when it is false.
        /// </summary>
        public static long SetFlag<T>(this long bitField, T flag, bool value) where T : struct, IConvertible
        {
            return SetFlag(bitField, flag.ToInt64(null), value);
        }

        /// <summary>
        /// Returns <paramref name="bitField"/> with the bits of <paramref name="flag"/> set when
        /// <paramref name="set"/> is true, or cleared when it is false, as the same type.
        /// </summary>
        public static T SetFlag<T>(this T bitField, T flag, bool set) where T : struct, IConvertible
        {
            return FromInt64<T>(SetFlag(bitField.ToInt64(null), flag.ToInt64(null), set));
        }

        /// <summary>
        /// Sets or clears the bits of <paramref name="flag"/> in <paramref name="bitField"/> in place.
        /// </summary>
        public static void SetFlag<T>(ref long bitField, T flag, bool set) where T : struct, IConvertible
        {
            bitField = SetFlag(bitField, flag.ToInt64(null), set);
        }

        /// <summary>
        /// Returns <paramref name="bitField"/> with the bits of <paramref name="flag"/> set.
        /// </summary>
        public static long SetFlag<T>(this long bitField, T flag) where T : struct, IConvertible
        {
            return SetFlag(bitField, flag.ToInt64(null), true);
        }

        /// <summary>
        /// Returns <paramref name="bitField"/> with the bits of <paramref name="flag"/> set, as the same type.
        /// </summary>
        public static T SetFlag<T>(this T bitField, T flag) where T : struct, IConvertible
        {
            return FromInt64<T>(SetFlag(bitField.ToInt64(null), flag.ToInt64(null), true));
        }

        private static T FromInt64<T>(long value) where T : struct, IConvertible
        {
            return typeof(T).IsEnum
                ? (T)Enum.ToObject(typeof(T), value)
                : (T)Convert.ChangeType(value, typeof(T));
        }
    }
}
