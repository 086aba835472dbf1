/*
 * Pairs detected barcodes with barcode fields in two ways: by building a field from a key stored
 * at the front of each barcode's value, or by testing each barcode's page position, and optionally
 * its decoded text, against every configured field. Both public methods are lazy iterators, so
 * nothing runs until the result is enumerated. FindMatches decodes escape pairs through
 * ConvertBarCodeResult only for the text comparison, and the matches it yields still carry the
 * undecoded barcode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.ServiceModel;

namespace Meldanix.BarCodes.Recognition
{
	/// <summary>
	/// Provides helper methods for community barcodes related to the barcodes and fields.
	/// </summary>
	public static class BarCodeFieldUtility
	{
		/// <summary>
		/// Reads the first four characters of each value as a hexadecimal key type ID and keeps the
		/// rest as data, so "00A3XYZ" yields KeyTypeID 163 and a cloned barcode with value "XYZ". A
		/// non-hex prefix skips the barcode silently. A value shorter than four characters makes
		/// Substring throw.
		/// </summary>
		public static IEnumerable<BarCodeFieldMatch> CreateSelfConfiguredMatches(IEnumerable<BarCode> barCodes)
		{
			foreach (var barcode in barCodes)
			{
				var barCodeId = barcode.Value.Substring(0, 4);
				var barcodeNoId = barcode.Value.Substring(4);
				if (Int64.TryParse(barCodeId, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out long id))
				{
					var field = new BarCodeField()
					{
						KeyTypeID = id,
						DecimalSymbol = ".",
						DateSeparator = '-',
						DateFormat = DateFormatting.DO_YYMMDD
					};
					BarCode newbarCode = barcode.WithValue(barcodeNoId);
                    yield return new BarCodeFieldMatch(newbarCode, field);
				}
			}
		}

		/// <summary>
		/// Finds the fields matching the barcodes.
		/// </summary>
		/// <param name="barCodes">The barcodes.</param>
		/// <param name="fields">The matchable fields.</param>
		/// <param name="requireDataMatch">Whether to require the barcode and field data match in addition to the location.</param>
		/// <returns>Every barcode and field pair that matches.</returns>
		public static IEnumerable<BarCodeFieldMatch> FindMatches(IEnumerable<BarCode> barCodes, IReadOnlyCollection<IBarCodeField> fields, Boolean requireDataMatch)
		{


			foreach (var barCode in barCodes)
			{
				{
                    // Decoded once per barcode, because the same text is compared against every
                    // field.
                    var barCodeResult = ConvertBarCodeResult(barCode.Value);
                    foreach (var field in fields)
                    {
                        // Field positions and tolerances are in hundredths of the page, while
                        // Location is a fraction of the page, so both are divided by 100. For
                        // example, TopX 50 with DeltaX 10 accepts an X strictly between 0.40 and
                        // 0.60.
                        var A = field.TopX / 100f;
                        var B = field.DeltaX / 100f;
                        var leftBound = A - B;
                        var rightBound = A + B;

                        // The bounds are exclusive, so a barcode exactly on an edge is rejected.
                        // Only the rectangle's top-left corner is tested, not its size.
                        if (barCode.Location.X <= leftBound)
                            continue;
                        if (barCode.Location.X >= rightBound)
                            continue;

                        var C = field.TopY / 100.0f;
                        var D = field.DeltaY / 100.0f;

                        var upperBound = C - D;
                        var lowerBound = C + D;
                        if (barCode.Location.Y <= upperBound)
                            continue;
                        if (barCode.Location.Y >= lowerBound)
                            continue;

                        if (requireDataMatch)
                        {
                            var dataMatch = field.DataMatch.Trim();
                            var value = barCodeResult.Trim();
                            if (!dataMatch.Equals(value, StringComparison.InvariantCultureIgnoreCase))
                                continue;
                        }

                        // A barcode can match several fields, and each matching field yields its
                        // own pair.
                        yield return new BarCodeFieldMatch(barCode, field);
                    }
                }
			}
		}

		/// <summary>
		/// Converts the bar code result.
		/// </summary>
		/// <param name="result">The result.</param>
		private static string ConvertBarCodeResult(string result)
		{
			if (result.Length == 0)
			{
				return result;
			}

			// Replaces two-character escape pairs with single characters, so after each
			// replacement the string is one character shorter. Advancing i past the new character
			// keeps a replacement from being read as the start of another pair. Unrecognized pairs
			// keep both characters.
			for (var i = 0; i < result.Length;)
			{
				var currentIndex = result[i];
				if (i + 1 == result.Length)
				{
					return result;
				}
				var nextIndex = result[i + 1];

				switch (currentIndex)
				{
					//RegEx usage  $H wit H only 
					case '$':
						if (nextIndex.Equals('H') || nextIndex.Equals('h'))
						{
							result = result.Substring(0, i) + "H" + result.Substring(i + 2);
							i++;
						}
						else
						{
							i++;
						}
						break;

					//RegEx realization   * %	%J%K%L%O%S and %V%W   
					case '%':
						char? modifiedChar = null; // char is not nullable by default;
						switch (nextIndex)
						{
							case 'F':
							case 'G':
							case 'H':
							case 'I':
							case 'J':
								// Each letter group maps by a fixed offset: '%F' becomes ';' (70 -
								// 11 = 59), '%K' becomes '[' (75 + 16 = 91) and '%P' becomes '{'
								// (80 + 43 = 123).
								modifiedChar = (char)(nextIndex - 11);
								break;
							case 'K':
							case 'L':
							case 'M':
							case 'N':
							case 'O':
								modifiedChar = (char)(nextIndex + 16);
								break;
							case 'P':
							case 'Q':
							case 'R':
							case 'S':
								modifiedChar = (char)(nextIndex + 43);
								break;
							case 'V':
								modifiedChar = '@';
								break;
							case 'W':
								modifiedChar = '`';
								break;
						}

						if (modifiedChar.HasValue)
						{
							result = result.Substring(0, i) + modifiedChar.ToString() + result.Substring(i + 2);
						}

						i++;
						break;

					//RegEx realization   /A	/B	/C	/D	/E	/F	/G	/H	/I	/J	/K	/L	/O	/Z
					case '/':
						switch (nextIndex)
						{
							case 'A':
							case 'B':
							case 'C':
							case 'D':
							case 'E':
							case 'F':
							case 'G':
							case 'H':
							case 'I':
							case 'J':
							case 'K':
							case 'L':
							case 'O':
							case 'Z':
								// Subtracting 32 moves the letter into the punctuation range, so
								// '/A' becomes '!' (65 - 32 = 33) and '/Z' becomes ':' (90 - 32 =
								// 58).
								result = result.Substring(0, i) + ((Char)(nextIndex - 32)).ToString() + result.Substring(i + 2);
								i++;
								break;
							default:
								i++;
								break;
						}
						break;
					case '+':
						// Only an uppercase follower is lowered, so "+A" becomes "a" while "+a" or
						// "+1" is left as is.
						if (nextIndex >= 'A' && nextIndex <= 'Z')
						{
							List<Char> resultCharacter = new List<Char>();
							Char[] tmpResult = result.ToCharArray();
							for (int j = 0; j < tmpResult.Length; j++)
							{
								resultCharacter.Add(tmpResult[j]);
							}

							resultCharacter.RemoveAt((i + 1));
							resultCharacter.RemoveAt(i);
							resultCharacter.Insert(i, char.ToLower(nextIndex, CultureInfo.InvariantCulture));
							result = new string(resultCharacter.ToArray());
						}

						i++;
						break;
					//no encoding case will be ignore .
					default:
						i++;
						break;
				}
			}

			return result;
		}
	}
}
