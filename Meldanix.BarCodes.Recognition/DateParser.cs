/*
 * Parses a date string into a DateTime as directed by DateFormatting flags. Two layouts are
 * handled: a comma-separated "month day, year" form, or three separator-delimited parts in
 * month-day-year, day-month-year or year-month-day order. Months can be numbers, full names or
 * abbreviations, read with invariant (English) names, and two-digit years are expanded around a
 * pivot year. Malformed layouts throw FormatException, and impossible dates throw from the
 * DateTime constructor.
 */
using System;
using System.Globalization;
using Meldanix.ServiceModel;

namespace Meldanix.BarCodes.Recognition
{
	public static class DateParser
	{
		private static Int32 GetMonthNumberFromFullName(String fullMonthName)
		{
			return DateTime.ParseExact(fullMonthName, "MMMM", CultureInfo.InvariantCulture).Month;
		}

		private static Int32 GetMonthNumberFromAbbreviatedName(String abbreviatedMonthName)
		{
			return DateTime.ParseExact(abbreviatedMonthName, "MMM", CultureInfo.InvariantCulture).Month;
		}

		private static Int32 AdjustForPivotYear(Int32 year, Int64 pivotYear)
		{
			// Only years 0 to 99 are expanded. With pivot 50, 21 becomes 2021 and 75 becomes 1975,
			// while a four-digit year passes through unchanged.
			if (year >= 0 && year <= 99)
			{
				if (year < pivotYear)
				{
					return year + 2000;
				}
				if (year >= pivotYear)
				{
					return year + 1900;
				}
			}

			return year;
		}

		/// <summary>
		/// Parses the provided value and returns a datetime object.
		/// </summary>
		/// <param name="value">The value to be parsed.</param>
		/// <param name="format">The format of the value being passed in.</param>
		/// <param name="separator">The separator between the date components.</param>
		/// <param name="pivotYear">The year for the pivot-year section of the Y2k problem.</param>
		/// <returns>The date that represents the line of text.</returns>
		public static DateTime Parse(String value, DateFormatting format, Char separator, Int64 pivotYear)
		{
			RContract.RequiresNotNull(value, nameof(value));

			value = value.Trim();

			int month = -1;
			int day = -1;
			int year = -1;

			if (FlagHelper.IsFlagSet(format, DateFormatting.DO_COMMA))
			{
				// Expects exactly one comma, and exactly one single space before it, as in "March
				// 5, 21". A double space produces extra split parts and throws.
				var dateAndYear = value.Split(new[] { ',' });

				if (dateAndYear.Length != 2)
				{
					throw new FormatException();
				}

				var monthAndDay = dateAndYear[0].Trim().Split(new[] { ' ' });

				if (monthAndDay.Length != 2)
				{
					throw new FormatException();
				}

				if (FlagHelper.IsFlagSet(format, DateFormatting.DL_FULLMONTH))
				{
					month = GetMonthNumberFromFullName(monthAndDay[0].Trim());
				}
				else if (FlagHelper.IsFlagSet(format, DateFormatting.DL_LETTER))
				{
					month = GetMonthNumberFromAbbreviatedName(monthAndDay[0].Trim());
				}
				else
				{
					month = int.Parse(monthAndDay[0].Trim(), CultureInfo.InvariantCulture);
				}

				year = int.Parse(dateAndYear[1].Trim(), CultureInfo.InvariantCulture);
				day = int.Parse(monthAndDay[1].Trim(), CultureInfo.InvariantCulture);

				year = AdjustForPivotYear(year, pivotYear);

				// An out-of-range day or month, such as February 30, makes this constructor throw
				// ArgumentOutOfRangeException.
				return new DateTime(year, month, day);
			}
			
			var parts = value.Split(new[] { separator });

			// MMDDYY is tested first, so it wins if several order flags are set. Parts beyond the
			// third are ignored.
			if (FlagHelper.IsFlagSet(format, DateFormatting.DO_MMDDYY))
			{
				if (parts.Length < 3)
				{
					throw new FormatException();
				}

				if (FlagHelper.IsFlagSet(format, DateFormatting.DL_FULLMONTH))
				{
					month = GetMonthNumberFromFullName(parts[0]);
				}
				else if (FlagHelper.IsFlagSet(format, DateFormatting.DL_LETTER))
				{
					month = GetMonthNumberFromAbbreviatedName(parts[0]);
				}
				else
				{
					month = int.Parse(parts[0], CultureInfo.InvariantCulture);
				}

				day = int.Parse(parts[1], CultureInfo.InvariantCulture);
				year = int.Parse(parts[2], CultureInfo.InvariantCulture);
				year = AdjustForPivotYear(year, pivotYear);
				return new DateTime(year, month, day);
			}

			// Both orders keep the month in the middle and differ only in which end holds the
			// year.
			if (FlagHelper.IsFlagSet(format, DateFormatting.DO_DDMMYY) || FlagHelper.IsFlagSet(format, DateFormatting.DO_YYMMDD))
			{
				if (parts.Length < 3)
				{
					throw new FormatException();
				}

				if (FlagHelper.IsFlagSet(format, DateFormatting.DL_FULLMONTH))
				{
					month = GetMonthNumberFromFullName(parts[1]);
				}
				else if (FlagHelper.IsFlagSet(format, DateFormatting.DL_LETTER))
				{
					month = GetMonthNumberFromAbbreviatedName(parts[1]);
				}
				else
				{
					month = int.Parse(parts[1], CultureInfo.InvariantCulture);
				}

				if (FlagHelper.IsFlagSet(format, DateFormatting.DO_YYMMDD))
				{
					// Year-first order: "21-03-05" with '-' gives 5 March 2021 when the pivot is
					// above 21.
					day = int.Parse(parts[2], CultureInfo.InvariantCulture);
					year = int.Parse(parts[0], CultureInfo.InvariantCulture);
				}
				else
				{
					day = int.Parse(parts[0], CultureInfo.InvariantCulture);
					year = int.Parse(parts[2], CultureInfo.InvariantCulture);
				}

				year = AdjustForPivotYear(year, pivotYear);
				return new DateTime(year, month, day);
			}

			// Reached when no recognized order flag is set.
			throw new FormatException();
		}
	}
}
