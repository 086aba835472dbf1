using System;
using System.Reflection;

namespace Meldanix.Common
{
    /// <summary>
    /// Tests and sets flags in bit fields. The bit fields are the long flag columns of the data
    /// objects or flag enums; the flags are enum values or longs. The methods can also be called
    /// as extension methods on the bit field (<c>flags.IsFlagSet(SomeFlags.Value)</c>).
    /// </summary>
    public static class FlagUtility
    {
        /// <summary>
        /// The value of a bit field that has no flag set.
        /// </summary>
        public const long Unspecified = 0;

        /// <summary>
        /// True when every bit of <paramref name="flag"/> is set in <paramref name="bitField"/>.
        /// A zero flag therefore always reports true.
        /// </summary>
        public static bool IsFlagSet(this long bitField, long flag)
        {
            return (bitField & flag) == flag;
        }

        /// <summary>
        /// True when every bit of <paramref name="flag"/> is set in <paramref name="bitField"/>.
        /// The flag is widened to long.
        /// </summary>
        public static bool IsFlagSet<T>(this long bitField, T flag) where T : struct, IConvertible
        {
            return IsFlagSet(bitField, flag.ToInt64(null));
        }

        /// <summary>
        /// True when every bit of <paramref name="flag"/> is set in <paramref name="bitField"/>.
        /// Both values are widened to long.
        /// </summary>
        public static bool IsFlagSet<T>(this T bitField, T flag) where T : struct, IConvertible
        {
            return IsFlagSet(bitField.ToInt64(null), flag.ToInt64(null));
        }

        /// <summary>
        /// True when at least one of <paramref name="flags"/> is set in <paramref name="bitField"/>
        /// (every bit of that flag). A zero flag (such as a None value) does not count as set, and
        /// an empty list gives false.
        /// </summary>
        public static bool IsAnyFlagSet(this long bitField, params long[] flags)
        {
            if (flags == null)
            {
                return false;
            }

            foreach (long flag in flags)
            {
                if (flag != 0 && IsFlagSet(bitField, flag))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The enum form of <see cref="IsAnyFlagSet(long, long[])"/>: values are widened to long.
        /// </summary>
        public static bool IsAnyFlagSet<T>(this T bitField, params T[] flags) where T : struct, IConvertible
        {
            return flags != null && IsAnyFlagSet(bitField.ToInt64(null), System.Array.ConvertAll(flags, f => f.ToInt64(null)));
        }

        /// <summary>
        /// Returns <paramref name="bitField"/> with the bits of <paramref name="flag"/> set when
        /// <paramref name="add"/> is true, or cleared when it is false. All other bits are kept.
        /// </summary>
        public static long SetFlag(this long bitField, long flag, bool add)
        {
            return add ? bitField | flag : bitField & ~flag;
        }

        /// <summary>
        /// Returns <paramref name="bitField"/> with the bits of <paramref name="flag"/> set when
        /// <paramref name="add"/> is true, or cleared when it is false. All other bits are kept.
        /// </summary>
        public static long SetFlag<T>(this long bitField, T flag, bool add) where T : struct, IConvertible
        {
            return SetFlag(bitField, flag.ToInt64(null), add);
        }

        /// <summary>
        /// Returns <paramref name="bitField"/> with the bits of <paramref name="flag"/> set when
        /// <paramref name="set"/> is true, or cleared when it is false, as the same enum type.
        /// </summary>
        public static T SetFlag<T>(this T bitField, T flag, bool set) where T : struct, IConvertible
        {
            return (T)Enum.ToObject(typeof(T), SetFlag(bitField.ToInt64(null), flag.ToInt64(null), set));
        }

        /// <summary>
        /// Sets or clears the bits of <paramref name="flag"/> in <paramref name="bitField"/> in
        /// place.
        /// </summary>
        public static void SetFlag<T>(ref long bitField, T flag, bool add) where T : struct, IConvertible
        {
            bitField = SetFlag(bitField, flag.ToInt64(null), add);
        }

        /// <summary>
        /// Returns <paramref name="bitField"/> with the bits of <paramref name="flag"/> set.
        /// </summary>
        public static long SetFlag<T>(this long bitField, T flag) where T : struct, IConvertible
        {
            return SetFlag(bitField, flag.ToInt64(null), true);
        }

        /// <summary>
        /// Returns <paramref name="bitField"/> with the bits of <paramref name="flag"/> set, as the
        /// same enum type.
        /// </summary>
        public static T SetFlag<T>(this T bitField, T flag) where T : struct, IConvertible
        {
            return (T)Enum.ToObject(typeof(T), SetFlag(bitField.ToInt64(null), flag.ToInt64(null), true));
        }

        /// <summary>
        /// Returns the <see cref="MultiFlagAttribute"/> of an enum value: the flag value and the
        /// column (the index into the array of flag words) that hold that value. Throws an
        /// <see cref="ArgumentException"/> when the enum field carries no such attribute.
        /// </summary>
        public static MultiFlagAttribute GetMultiFlag(Enum value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            FieldInfo field = value.GetType().GetField(value.ToString(), BindingFlags.Public | BindingFlags.Static);
            MultiFlagAttribute multiFlag = field == null
                ? null
                : (MultiFlagAttribute)Attribute.GetCustomAttribute(field, typeof(MultiFlagAttribute));
            if (multiFlag == null)
            {
                throw new ArgumentException(value.GetType().Name + "." + value + " has no MultiFlag attribute.", nameof(value));
            }

            return multiFlag;
        }

        /// <summary>
        /// True when the flag of <paramref name="value"/> is set in its column of
        /// <paramref name="flags"/> (the flag words, one a column). A column beyond the array
        /// counts as not set.
        /// </summary>
        public static bool IsMultiFlagSet(Enum value, long[] flags)
        {
            MultiFlagAttribute multiFlag = GetMultiFlag(value);
            if (flags == null || multiFlag.Column < 0 || multiFlag.Column >= flags.Length)
            {
                return false;
            }

            return IsFlagSet(flags[multiFlag.Column], multiFlag.FlagValue);
        }
    }
}
