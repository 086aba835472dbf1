using System;

namespace FenteLor.Common
{
	/// <summary>
	/// Defaults for OnBase columns that have no value of their own.
	/// </summary>
	static class Default
	{
		/// <summary>
		/// Default date time value for Onbase DateTime types. Default value is January 1, 1964 at 00:00:00.000, kind DateTimeKind.Unspecified.
		/// </summary>
		static internal readonly DateTime ONBASE_DEFAULT_DATETIME = new DateTime( 1964, 1, 1, 0, 0, 0, 0 );

		/// <summary>
		/// Default string value for OnBase string types. Default value is String.Empty.
		/// </summary>
		static internal readonly string ONBASE_DEFAULT_STRING = String.Empty;

		// The names the table objects also read these defaults by; a number column starts at 0.
		static internal readonly long ONBASE_DEFAULT_INT = 0;

		static internal readonly long ONBASE_DEFAULT_INTEGER = 0;

		static internal readonly long ONBASE_DEFAULT_NUMBER = 0;

		static internal readonly DateTime BELVIZA_DEFAULT_DATETIME = ONBASE_DEFAULT_DATETIME;

		static internal readonly string BELVIZA_DEFAULT_STRING = ONBASE_DEFAULT_STRING;
	}
}
