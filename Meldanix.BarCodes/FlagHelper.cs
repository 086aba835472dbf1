using System;
using System.Globalization;

namespace Meldanix.BarCodes
{
	/// <summary>
	/// Provides helper methods for the common operations with capability <see cref="bool"/> bit fields.
	/// </summary>
	public static class FlagHelper
	{
		/// <summary>
		/// Determines whether a specific result capability flag is supported in a given bit field.
		/// </summary>
		/// <param name="bitField">The bit field to determine if the <paramref name="flag"/> is included.</param>
		/// <param name="flag">The flag to determine if it's included in the bit field.</param>
		public static bool IsFlagSet<T>(T bitField, T flag) where T : struct
		{
			if (!typeof(T).IsEnum)
				throw new ArgumentException($"{typeof(T)} is not an enum type.");
			// The bit field is widened to long so enums of any underlying size can be compared.
			return IsFlagSet(Convert.ToInt64(bitField, CultureInfo.InvariantCulture), flag);
		}

		/// <summary>
		/// Determines whether a specific result capability flag is supported in a given bit field.
		/// </summary>
		public static bool IsFlagSet<T>(long bitField, T flag)
		{
			var enumFlag = Convert.ToInt64(flag, CultureInfo.InvariantCulture);
			// True only when every bit of the flag is set; a zero flag is therefore always
			// reported as set.
			return (bitField & enumFlag) == enumFlag;
		}
	}
}
