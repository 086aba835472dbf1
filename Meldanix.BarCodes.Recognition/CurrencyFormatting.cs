using System;

namespace Meldanix.BarCodes.Recognition
{
	/// <summary>
	/// Values for setting currency format. For use with Keyword.SmallNumeric_CurrencyMask property.
	/// If more than one flag is set, the display value of the keyword is formatted using all the flags which are set.
	/// </summary>
	[Flags]
	public enum CurrencyFormatting
	{
		/// <summary>
		/// Display currency symbol for the Windows Currency Locale setting.
		/// </summary>
		CURRENCY_SYMBOL =		0x00000001,

		/// <summary>
		/// Apply number format after the number.
		/// </summary>
		SYMBOL_AFTER =			0x00000002,

		/// <summary>
		/// Puts one space between the number and currency symbols in all cases, for example, 1 000.00 F.
		/// </summary>
		WHITE_SPACE =			0x00000004,

		/// <summary>
		/// Adds a minus sign to the number if it is negative.
		/// </summary>
		MINUS_SIGN =			0x00000008,

		/// <summary>
		/// Uses nation-dependent style to place the minus sign at the end of the number.
		/// </summary>
		MINUS_AT_BACK =			0x00000010,

		/// <summary>
		/// Puts the currency symbol in the number according to the nation-dependent format, for example, the Danish F 1000,00 (Francs).
		/// </summary>
		SYMBOL_IN =				0x00000020,

		/// <summary>
		/// Shows leading zeros with money field.  Leaves space before zeros.
		/// </summary>
		LEADING_ZERO =			0x00000040,

		/// <summary>
		/// Uses triple format.
		/// </summary>
		THOUSANDS_SEPARATOR =	0x00000080,

		/// <summary>
		/// Forces the use of a currency symbol in the format specified by the NegativeCurrencySymbol in the NumberFormatInfo class.
		/// </summary>
		NEG_SYMBOL_AFTER =		0x00000100,

		/// <summary>
		/// Forces a space between the NegativeCurrencySymbol or CurrencySymbol and the value. Adds one space after the currency symbol for negative numbers.
		/// </summary>
		NEG_WHITE_SPACE =		0x00000200,
	}
}
