using System;

namespace Meldanix.BarCodes.Recognition
{
	/// <summary>
	/// Values for setting date format.
	/// </summary>
	[Flags]
	public enum DateFormatting
	{
		/// <summary>
		/// Month-Day-Year
		/// </summary>
		DO_MMDDYY =		0x00000001,

		/// <summary>
		/// Day-Month-Year
		/// </summary>
		DO_DDMMYY =		0x00000002,

		/// <summary>
		/// Year-Month-Day
		/// </summary>
		DO_YYMMDD =		0x00000004,

		/// <summary>
		/// Comma after date. For example, "April 17, 2004". Use of this flag with DL_LOCALE causes locale applied to incorrect country settings.
		/// </summary>
		DO_COMMA =		0x00000008,

		/// <summary>
		/// Display day in digits.
		/// </summary>
		DL_DAY =		0x00000010,

		/// <summary>
		/// Display month in digits.
		/// </summary>
		DL_MONTH =		0x00000020,

		/// <summary>
		/// Display full 4-digit year. Without this setting, only the last 2 digits are stored.
		/// </summary>
		DL_CENTURY =	0x00000040,

		/// <summary>
		/// Display month as letters. For example, "lan" or "April".
		/// </summary>
		DL_LETTER =		0x00000080,

		/// <summary>
		/// Display month as full letters rather than abbreviated letters.
		/// </summary>
		DL_FULLMONTH =	0x00000100,

		/// <summary>
		/// <para>Display month using date format for the Locale variable. For this example, the locale is France. If this flag is not set, the default would be used based on the day and month formats.
		/// Day Month Year Month Default 5 2 O4 May 1, 2004
		/// For example, Day Month Year Month YYMMDD Comma Locale could display "2004/May 1, Jeudi". Day Month Year YYMMDD Locale could display "2004/May/ 1, Jeudi". Day Month Year Comma Locale could display "1, mai 2004, Jeudi". If FULLMONTH was added, the user could display "1, mai 2004, Jeudi"</para>
		/// </summary>
		DL_LOCALE =		0x00000200,
		Day_Month_Year = 1024,
		Month_Day_Year = 2048,
		None = 0,
		Year_Month_Day = 4096,
	}
}
