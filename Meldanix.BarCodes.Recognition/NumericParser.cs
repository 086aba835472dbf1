/*
 * Checks that barcode text parses as a number and trims it to a field length. ParseFloat and
 * ParseInteger follow the same steps. When value is longer than dataLength, they validate only the
 * first dataLength characters of originalValue and return value cut to that length. Otherwise they
 * validate all of originalValue and return value unchanged. Validation reports failure only by
 * throwing: floats go through decimal.Parse plus the digit limits from CountDigits, and integers
 * go through BigInteger.Parse.
 */
using System;
using System.Linq.Expressions;
using System.Numerics;
using Meldanix.ServiceModel;

namespace Meldanix.BarCodes.Recognition
{
	/// <summary>
	/// Provides data correction for parsing numeric values to small numeric.  Provides accurrate character counts when possible
	/// similar to the functionality in Document-OnBase ParseIntegerField and ParseFloatField in Integration.cpp.
	/// </summary>
	public static class NumericParser
	{
		/// <summary>
		/// These are the limits ValidateFloat checks. CountDigits counts everything before the
		/// separator as left, so a minus sign counts as a digit.
		/// </summary>
		private const int MAX_FLOAT_LEFT_DIGITS = 14;
		private const int MAX_FLOAT_RIGHT_DIGITS = 6;
		private const int MAX_FLOAT_TOTAL_DIGITS = 17;
		#region doc_key_parser_internal

		private static void ValidateFloat(string value)
		{
			RContract.RequiresNotNull(value, nameof(value));

			decimal testValue = decimal.Parse(value);
			CountDigits(testValue, out int left, out int right);

			if(left > MAX_FLOAT_LEFT_DIGITS)
			{
				throw new FormatException($"The value {testValue} has more than the maximum {MAX_FLOAT_LEFT_DIGITS} digits to the left of the decimal.");
			}
			// Example: 12345678901234.567 gives 14 + 3 = 17 and passes, while a fourth decimal
			// digit makes 18 and fails.
			if(left + right > MAX_FLOAT_TOTAL_DIGITS)
			{
				throw new FormatException($"The value {testValue} has more than the maximum {MAX_FLOAT_TOTAL_DIGITS} digits.");
			}
		}

		private static void CountDigits(decimal value, out int left, out int right)
		{
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
			// Invariant formatting keeps the decimal's scale, so 1.50 gives left 1 and right 2.
			string[] sides = value.ToString(culture).Split(new string[] { culture.NumberFormat.NumberDecimalSeparator }, StringSplitOptions.None);
			RContract.Assert<InvalidOperationException>(() => (sides.Length == 1) || (sides.Length == 2), string.Empty);
			left = sides[0].Length;
			right = sides.Length == 2 ? sides[1].Length : 0;
		}

		private static void ValidateInteger(string value)
		{
			if(value == null) throw new ArgumentNullException(nameof(value));
			// The parsed value is discarded; the call only throws on non-integer text and sets no
			// length limit.
			BigInteger.Parse(value);
		}

		#endregion

		/// <summary>
		/// parses a value similar to ParseFloatField and ParseIntegerField in Integration.cpp
		/// </summary>
		public static string ParseFloat(string value, string originalValue, int dataLength)
		{
			if(value == null) throw new ArgumentNullException(nameof(value));
			if(originalValue == null) throw new ArgumentNullException(nameof(originalValue));
			if(dataLength < 0) throw new ArgumentOutOfRangeException(nameof(dataLength));

			// Example: value "12345" with dataLength 3 validates the first three characters of
			// originalValue and returns "123". Here originalValue must be at least dataLength
			// long, or Remove throws.
			if(value.Length > dataLength)
			{
				ValidateFloat(originalValue.Remove(dataLength));
				return value.Remove(dataLength);
			}
			else
			{
				ValidateFloat(originalValue);
				return value;
			}
		}

		/// <summary>
		/// parses a value similar to ParseFloatField and ParseIntegerField in Integration.cpp
		/// </summary>
		public static string ParseInteger(string value, string originalValue, int dataLength)
		{
			if(value == null) throw new ArgumentNullException(nameof(value));
			if(originalValue == null) throw new ArgumentNullException(nameof(originalValue));
			if(dataLength < 0) throw new ArgumentOutOfRangeException(nameof(dataLength));

			if(value.Length > dataLength)
			{
				ValidateInteger(originalValue.Remove(dataLength));
				return value.Remove(dataLength);
			}
			else
			{
				ValidateInteger(originalValue);
				return value;
			}
		}
	}
}
