using System;


namespace Meldanix.Unity
{
	/// <summary>
	/// Enumerator that represents the datatype represented by a keyword.
	/// </summary>
	[Obsolete("This enum is not used and was accidentally exposed.", error: false)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public enum SearchType : long
	{
		/// <summary>Represents that a keyword is of the numeric type.</summary>
		Numeric,
		/// <summary>Represents that a keyword is of the formatted numeric type.</summary>
		FormattedNumeric,
		/// <summary>Represents that a keyword is of the currency type.</summary>
		Currency,
		/// <summary>Represents that a keyword is of the text type.</summary>
		Text
	}
}
