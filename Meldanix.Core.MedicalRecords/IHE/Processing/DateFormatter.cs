/*
 * Picks a DateTime format string for a compact date-time value by looking only at its length. One
 * shared instance holds a table from precision level to format, filled once in the private
 * constructor. Callers reach it through Instance and can either pass a raw date string, which is
 * sorted by character count, or ask for a precision level directly.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
	public class DateFormatter : IDateFormatter
	{
		private Dictionary<DateFormatType, string> _dateFormatDictionary;
		/// <summary>
		/// Eagerly created through the private constructor, so every caller shares this one
		/// instance and its dictionary.
		/// </summary>
		private static IDateFormatter _instance = new DateFormatter();

		/// <summary>
		/// ImproperFormat has no entry in the dictionary, so asking GetDateFormat for it throws
		/// KeyNotFoundException.
		/// </summary>
		public enum DateFormatType
		{
			ImproperFormat,
			Day, //YYYYMMDD
			Hour, //YYYYMMDDHH
			Minute, //YYYYMMDDHHmm
			Second, //YYYYMMDDHHmmss
			Tenths, //YYYYMMDDHHmmss.f
			Hundredths, //YYYYMMDDHHmmss.ff
			Milliseconds, //YYYYMMDDHHmmss.fff
			Tenthousandths, //YYYYMMDDHHmmss.ffff
		}

		private DateFormatter()
		{
			_dateFormatDictionary = new Dictionary<DateFormatType, string>();
			populateDictionary(_dateFormatDictionary);
		}

		public static IDateFormatter Instance
		{
			get { return _instance; }
		}

		private void populateDictionary(Dictionary<DateFormatType, string> formatDictionary)
		{
			formatDictionary.Add(DateFormatType.Day, "yyyyMMdd");
			formatDictionary.Add(DateFormatType.Hour, "yyyyMMddHH");
			formatDictionary.Add(DateFormatType.Minute, "yyyyMMddHHmm");
			formatDictionary.Add(DateFormatType.Second, "yyyyMMddHHmmss");
			formatDictionary.Add(DateFormatType.Tenths, "yyyyMMddHHmmss.f");
			formatDictionary.Add(DateFormatType.Hundredths, "yyyyMMddHHmmss.ff");
			formatDictionary.Add(DateFormatType.Milliseconds, "yyyyMMddHHmmss.fff");
			formatDictionary.Add(DateFormatType.Tenthousandths, "yyyyMMddHHmmss.ffff");
		}

		/// <summary>
		/// Lengths map as 8 to Day, 10 to Hour, 12 to Minute, 14 to Second, and 16 through 19 to
		/// one through four fractional digits. The dot makes 16 the first fractional length, as in
		/// 14 + 1 + 1. Any other length, such as 9 or 15, throws InvalidDateFormatException with
		/// XDSDateTimeError. The characters themselves are never checked.
		/// </summary>
		public string GetDateFormat(string date)
		{
			switch (date.Length)
			{
				case 8: return GetDateFormat(DateFormatType.Day);
				case 10: return GetDateFormat(DateFormatType.Hour);
				case 12: return GetDateFormat(DateFormatType.Minute);
				case 14: return GetDateFormat(DateFormatType.Second);
				case 16: return GetDateFormat(DateFormatType.Tenths);
				case 17: return GetDateFormat(DateFormatType.Hundredths);
				case 18: return GetDateFormat(DateFormatType.Milliseconds);
				case 19: return GetDateFormat(DateFormatType.Tenthousandths);
				default:
					throw new InvalidDateFormatException(String.Format("The entered date: [{0}] does not have a supported format.", date), IHEStatusType.XDSDateTimeError);
			}
		}

		public string GetDateFormat(DateFormatType format)
		{
			return _dateFormatDictionary[format];
		}
	}
}
