/*
 * Tests whether every bit of flag is set in bitField, comparing both as 64-bit integers.
 */
using System;

namespace FenteLor
{
	internal static class FlagsHelper
	{
        internal static bool IsFlagSet<T>(T bitField, T flag) where T : struct, IConvertible =>
            (bitField.ToInt64(null) & flag.ToInt64(null)) == flag.ToInt64(null);
	}
}
