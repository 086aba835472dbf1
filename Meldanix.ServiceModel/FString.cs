using System;

namespace Meldanix.ServiceModel
{
	///<summary>
	/// <see cref="FormattableString"/> helpers.
	///</summary>
	public static class FString
	{
		/// <summary>
		/// Returns a culture-specific string that represents the current <see cref="FormattableString"/> instance using the specified format provider.
		/// </summary>
		/// <param name="formattable">The string to format; may be null.</param>
		/// <param name="provider">The provider that supplies culture-specific formatting.</param>
		/// <returns>The formatted string, or null if <paramref name="formattable"/> was null.</returns>
		public static string Format(FormattableString formattable, IFormatProvider provider)
		{
			// A null input returns null instead of throwing, unlike FormattableString.Invariant.
			if (formattable == null) return null;

			return formattable.ToString(provider);
		}
	}
}
