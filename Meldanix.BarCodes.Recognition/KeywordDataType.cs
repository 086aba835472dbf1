using System;

namespace Meldanix.BarCodes.Recognition
{
	/// <summary>
	/// Represents the keyword data types as they appear in the database
	/// </summary>
	public enum KeywordDataType : long
	{
		/// <summary>
		/// Null.
		/// </summary>
		Null = 0,

		/// <summary>
		/// Represents the Large Numeric data type.
		/// </summary>
		LargeNumeric = 1,

		/// <summary>
		/// Represents the Alpha Numeric data type.
		/// </summary>
		AlphaNumeric = 2,

		/// <summary>
		/// Represents the Currency data type.
		/// </summary>
		Currency = 3,

		/// <summary>
		/// Represents the Date data type.
		/// </summary>
		Date = 4,

		/// <summary>
		/// Represents the Float data type.
		/// </summary>
		Float = 5,

		/// <summary>
		/// Represents the Small Numeric data type.
		/// </summary>
		SmallNumeric = 6,

		/// <summary>
		/// Represents the Date and Time data type.
		/// </summary>
		DateTime = 9,

		/// <summary>
		/// Represents the Alpha Numeric Single Table data type.
		/// </summary>
		AlphaNumericSingleTable = 10,

		/// <summary>
		/// Represents the Specific Currency data type.
		/// </summary>
		SpecificCurrency = 11,

		/// <summary>
		/// Represents the Alpha Numeric, Case-insensitive data type.
		/// </summary>
		AlphaNumericCSInsensitiveSearch = 12,

		/// <summary>
		/// Represents the Alpha Numeric Single Table, Case-insensitive data type.
		/// </summary>
		AlphaNumericSingleTableCSInsensitiveSearch = 13,
		AlphaNameMixedCase = 14,
		AlphaNameUppercase = 15,
	}
}
