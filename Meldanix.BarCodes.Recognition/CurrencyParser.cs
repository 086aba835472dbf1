/*
 * Turns a scanned currency string into a plain number string, with an optional leading '-' and '.'
 * as the decimal point. The result follows the field's decimal symbol, group symbol, decimal
 * places and currency mask. Any non-digit characters inside each part are discarded.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Meldanix.ServiceModel;


namespace Meldanix.BarCodes.Recognition
{
	public static class CurrencyParser
	{
		const int MAX_WHOLE_DIGITS_CURRENCY = 18;
		const int MAX_DECIMAL_DIGITS_CURRENCY = 2;

		private static string GetNumbers(string value)
		{
			// Concatenates every digit run, so "$1,2a3" gives "123" and input with no digits gives
			// an empty string.
			return string.Concat(Regex.Matches(value, @"\d*").Cast<Match>().Select(m => m.Value));
		}

		 private static bool IsInteger(string input)
		{
			long num;
			return long.TryParse(input, out num);
		}

		public static String Parse(string value, IBarCodeField field)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			if (field == null)
			{
				throw new ArgumentNullException("field");
			}

			var numStr = new StringBuilder();
			// Counts the '-' and '.' added in the decimal-symbol branch, so the final length check
			// counts only digits.
			int cmp = 0;

            if (field.DecimalSymbol.Length > 0)
			{
				string[] parts;
				var split = value.Split(new[] { field.DecimalSymbol }, StringSplitOptions.None);
				// When one symbol marks both groups and decimals, only its last occurrence is the
				// decimal point. For example, "1.234.56" splits into "1", "234" and "56", giving
				// whole part "1234" and decimals "56".
				if (field.DecimalSymbol.Equals(field.GroupSymbol))
				{
					if (split.Length > 1)
					{
						parts = new string[2];
						parts[0] = string.Concat(split.Take(split.Length - 1));
						parts[1] = split.Last();
					}
					else
					{
						parts = split;
					}
				}
				else
				{
					parts = split;
				}

				if (parts.Length == 0 || parts.Length > 2)
				{
					throw new FormatException(string.Format("{0} has an invalid number of decimal parts.", parts));
				}

				// A '-' anywhere in the value counts only when the mask allows a minus sign, while
				// a pair of parentheses always makes the value negative.
				if (FlagHelper.IsFlagSet(field.CurrencyMask, CurrencyFormatting.MINUS_SIGN) && value.Contains("-"))
				{
					numStr.Append("-");
					cmp = cmp + 1;
				}
				else if (value.Contains("(") && value.Contains(")"))
				{
					numStr.Append("-");
					cmp = cmp + 1;
				}

				if (parts.Length == 1)
				{
					string whole = GetNumbers(parts[0]);
					// An empty whole part fails TryParse, so input such as ".50" throws.
					if (!IsInteger(whole))
					{
						throw new FormatException(whole + " is not a valid integer.");
					}

					numStr.Append(whole);
				}
				else if (parts.Length == 2)
				{
					string strWhole = GetNumbers(parts[0]);
					if (!IsInteger(strWhole))
					{
						throw new FormatException(strWhole + " is not a valid integer.");
					}

					string strDecimal = GetNumbers(parts[1]);
					if (!IsInteger(strDecimal))
					{
						throw new FormatException(strDecimal + " is not a valid integer.");
					}

					numStr.Append(strWhole);
					numStr.Append(".");
					cmp = cmp + 1;
					// Decimals are truncated, not rounded, so "12.345" becomes "12.34".
					numStr.Append(strDecimal.LimitLength(MAX_DECIMAL_DIGITS_CURRENCY));
				}
			}
			else if (field.DecimalPlaces > 0)
			{
				string strValue = GetNumbers(value);
				// The point is placed DecimalPlaces digits from the right, so "12345" with 2
				// places becomes "123.45". Fewer digits than places makes Insert throw.
				numStr.Append(strValue.Insert(strValue.Length - Convert.ToInt32(field.DecimalPlaces), "."));
			}
			else
			{
				numStr.Append(GetNumbers(value));
			}

			if (numStr.Length - cmp > MAX_WHOLE_DIGITS_CURRENCY)
			{
				throw new FormatException(string.Format("{0} has too many digits (max = {1})", numStr, MAX_WHOLE_DIGITS_CURRENCY));
			}

			return numStr.ToString();
		}
	}

	internal static class TextExtensions
	{
		/// <summary>
		/// Limits a string to a give number of characters.
		/// </summary>
		/// <param name="source">The string to be limited</param>
		/// <param name="maxLength">The maximum number of characters.</param>
		/// <returns>A string which is the same as the original, but no longer than the maximum number of characters</returns>
		public static string LimitLength(this string source, int maxLength)
		{
			if (source?.Length > maxLength)
			{
				return source.Remove(maxLength);
			}
			return source;
		}
	}

}
