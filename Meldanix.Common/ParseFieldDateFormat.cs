using System;

namespace Meldanix.Common
{
	/// <summary>
	/// An enum that determines the parsing logic that should be used for
	///	parsing fields that contain date values.
	/// </summary>
    [Flags]
    public enum ParseFieldDateFormat : long
    {
		/// <summary>
		/// No specific format
		/// </summary>
        None = 0,
		/// <summary>
		/// Value representing MMDDYY FORMAT
		/// </summary>
        MMDDYY = 1,
		/// <summary>
		/// Value representing DDMMYY FORMAT
		/// </summary>
        DDMMYY = 2,
		/// <summary>
		/// Value representing YYMMDD FORMAT
		/// </summary>
        YYMMDD = 4,
		/// <summary>
		/// Value representing COMMA SEPERATED FORMAT
		/// </summary>
        COMMA = 8,
		/// <summary>
		/// Value representing DAY FORMAT
		/// </summary>
        DAY = 16,
		/// <summary>
		/// Value representing MONTH FORMAT
		/// </summary>
        MONTH = 32,
		/// <summary>
		/// Value representing CENTURY FORMAT
		/// </summary>
        CENTURY = 64,
		/// <summary>
		/// Value representing LETTER FORMAT
		/// </summary>
        LETTER = 128,
		/// <summary>
		/// Value representing FULLMONTH FORMAT
		/// </summary>
        FULLMONTH = 256,
		/// <summary>
		/// No known format: the name callers use for <see cref="None"/>
		/// </summary>
        UNKNOWN_DATE_FORMAT = None,
    }
}
