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
	}
}
