using System;

namespace Meldanix.Workflow.Cca
{
    internal static class FlagUtils
    {
        /// <summary>
        /// The flag is widened to long, so multi-bit flags count as set only when every one of
        /// their bits is set.
        /// </summary>
        public static bool IsFlagSet<T>(long bitField, T flag) where T : struct, IConvertible
        {
            return IsFlagSet(bitField, flag.ToInt64(null));
        }

        public static bool IsFlagSet(long bitField, long flag)
        {
            return (bitField & flag) == flag;
        }

        /// <summary>
        /// When set is false, only the flag's bits are cleared and all other bits are left as they
        /// were.
        /// </summary>
        public static long SetFlag<T>(long bitField, T flag, bool set) where T : struct, IConvertible
        {
            if (set)
            {
                return bitField | flag.ToInt64(null);
            }
            else
            {
                return bitField & ~flag.ToInt64(null);
            }
        }
    }
}
