/*
 * Base for one placeholder in a composed document. A subclass supplies the raw value through
 * getValue, and the Value property fetches it lazily. It then formats the value by the field's
 * format type (raw, date, currency or character mask) and applies casing, or turns it into a
 * barcode bitmap. Formatting settings come from PlaceholderCache.TemplateFields[Field.ID], and
 * each step records DocCompComments describing what was applied. A placeholder scoped to a
 * repeater reads the repeater's XPath navigator, and setting the repeater clears the cached value
 * and comments so the next read recomputes.
 */
using DocumentFormat.OpenXml.Packaging;
using Meldanix.Common.Core;
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.DocumentComposition.Core.Exceptions;
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Shared.Composer;
using Meldanix.DocumentComposition.Shared.Data;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.Core.BarcodeRecognition;
using Meldanix.Common;
using Meldanix.Logging;
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer
{
	public abstract class PlaceholderData : IPlaceholderData
	{
		#region Properties
		/// <summary>
		/// Collects notes from each formatting step for the current value; cleared when the scoping
		/// repeater changes.
		/// </summary>
		public List<DocCompComments> Comments { get; } = new List<DocCompComments>();

		/// <summary>
		/// Keeps the unformatted text of the last content value passed to the setter; only the
		/// content-value branch writes it.
		/// </summary>
		public string _orginalValue = string.Empty;

		/// <summary>
		/// Null means not yet fetched: the Value getter calls getValue again on each read while it
		/// stays null.
		/// </summary>
		private object _value;
		public abstract PlaceholderContents PlaceholderContents { get; }

		public virtual string Name { get; set; }

		internal ISession Session { get; set; }

		public PlaceholderType PlaceholderType { get; set; }
		public long TemplateID { get; set; }
		public long PlaceholderID { get; set; }

		public TemplateField Field { get; set; }

		public virtual bool HasValue
		{
			get
			{
				// For required placeholders a string counts only if it has non-whitespace text and
				// a Fragment only if it has contents; other types fall through to the barcode and
				// null checks.
				if (Required)
				{
					if (_value is string str)
					{
						return !string.IsNullOrWhiteSpace(str);
					}

					if (_value is Fragment fragment)
					{
						return fragment.HasContents;
					}
				}

				// Barcode placeholders are judged by the generated bitmap, so a stored value whose
				// bitmap was cleared reads as empty.
				if (IsBarcode)
				{
					return ValueAsBarcode != null;
				}

				return _value != null;
			}
		}

		/// <summary>
		/// Both flags depend only on the runtime subclass.
		/// </summary>
		public bool HasConditions => this is ConditionPlaceholderData;

		public bool IsAdvancedCondition => this is ExpressionTreePlaceholderData;

		public virtual bool IsTable { get; set; }
		public virtual bool IsBase64Image { get; set; }
		public virtual bool IsList { get; set; }
		public virtual bool MatchDestinationStyle { get; set; }
		
		public virtual bool Required { get; set; }

		public bool RemovePunctuation { get; set; }

		public Bitmap ValueAsBarcode { get; set; }

		public bool IsBarcode
		{
			get
			{
				// An original repeater is never a barcode; any other placeholder needs both a
				// Barcode format type and an output type above None, read from the cache entry for
				// Field.ID, which throws KeyNotFoundException if the field is not cached.
				var repeater = this as RepeatingPlaceholderData;
				if(repeater != null && repeater.IsOriginalRepeater)
				{
					return false;
				}
				
				TemplateFieldFormat templateFieldFormat = this.PlaceholderCache.TemplateFields[Field.ID].TemplateFieldFormat;
				return templateFieldFormat.BarcodeOutputType > BarcodeOutputType.None && templateFieldFormat.FieldFormatType == FieldFormatType.Barcode;
			}
		}

		public object Value
		{
			get
			{
				// Lazy load: an exclusive-edit note is added, then getValue's result goes through
				// the setter, so formatting and the required check run inside this try.
				if (_value == null)
				{
					try
					{
						AddCommentForExclusiveEdit();
						Value = getValue();
					}
					catch (ArgumentException ex)
					{
						// Argument errors, such as a malformed currency string from
						// parseCurrencyString, are logged as errors and rethrown to the caller.
						Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error, "Document Composition", ex, null);
						throw;
					}
					catch
					{
						// Any other failure, including a parse error during formatting, is logged
						// as a warning and the value falls back to an empty string; for a required
						// placeholder that assignment throws from the setter.
						Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Warning, "Document Composition", "Could not retrieve value for placeholder: {FieldName}", Field.Name);
						Value = string.Empty;
					}
				}

				// Also applies when _value was already cached, so every read of a required
				// placeholder without a value throws.
				if (Required && !HasValue)
				{
					throw new RequiredPlaceholderHasNoValueException(this);
				}

				return _value;
			}
			internal set
			{
				// Tables are stored untouched before the barcode test, so IsBarcode's cache lookup
				// runs only for non-table placeholders.
				if (IsTable)
				{
					_value = value;
				}
				else if (IsBarcode)
				{
					_value = value;
					// The bitmap is built only for non-empty string content; other values clear
					// ValueAsBarcode.
					if (!string.IsNullOrEmpty(value as string) && this.PlaceholderContents == PlaceholderContents.ContentValue)
					{
						ValueAsBarcode = GetBarcodeValues(value.ToString());
					}
					else
					{
						ValueAsBarcode = null;
					}
				}
				// only format strings passed in
				else if (this.PlaceholderContents == PlaceholderContents.ContentValue)
				{
					// A null content value leaves the previous _value in place, so a null from
					// getValue keeps it null and the next read fetches again.
					if (value != null)
					{
						_orginalValue = value.ToString();
						_value = formatString(value.ToString());
					}
				}
				else
				{
					// Values for any other PlaceholderContents are stored without formatting.
					_value = value; 
				}

				if (Required && !HasValue)
				{
					throw new RequiredPlaceholderHasNoValueException(this);
				}
			}
		}

		public PlaceholderCache PlaceholderCache { get; set; }

		public virtual XPathNavigator XPathNavigator
		{
			get
			{
				// A scoped placeholder evaluates against its repeater's navigator rather than the
				// cache-wide one; without a cache the result is null.
				if (IsScoped)
				{
					return ScopedRepeaterPlaceholderData.XPathNavigator;
				}
				return PlaceholderCache?.XPathNavigator;
			}
		}

		public XmlNamespaceManager NamespaceManager
		{
			get
			{
				// Without a cache, a new manager over an empty NameTable is returned on each
				// access, so it carries no registered prefixes.
				return PlaceholderCache != null ? PlaceholderCache.NamespaceManager : new XmlNamespaceManager(new NameTable());
			}
		}

		internal ColumnMappingList ColumnMappings { get; set; }
		#endregion

		public RepeatingPlaceholderData ScopedRepeaterPlaceholderData
		{
			get => _scopedRepeaterPlaceholderData;
			set
			{
				// Changing the repeater invalidates the cached value and its formatting notes so
				// the next Value read recomputes for the new scope.
				_scopedRepeaterPlaceholderData = value;
				_value = null;
				Comments.Clear();
			}
		}

		public bool IsScoped
		{
			// A repeater set on a field whose RepeaterScopeID is 0 does not make the placeholder
			// scoped.
			get { return ScopedRepeaterPlaceholderData != null && Field.RepeaterScopeID != 0; }
		}

		private void AddCommentForExclusiveEdit()
		{
			// Runs on every lazy fetch, adding a note naming the field when its format is marked
			// exclusive edit.
			if (Field.TemplateFieldFormat.IsExclusiveEdit)
			{
				Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Editable_Placeholder"), Field.Name));
			}
		}

		protected string formatString(string input)
		{
			// A null field, field ID 0 or empty input bypasses formatting and also skips
			// correctCasing.
			if (Field == null || Field.ID == 0 || string.IsNullOrEmpty(input))
				return input;

			// The format is read from the cache's copy of the field, not from Field itself.
			TemplateField destField = this.PlaceholderCache.TemplateFields[Field.ID];
			TemplateFieldFormat destFormat = destField.TemplateFieldFormat;

			var retVal = string.Empty;

			switch (destFormat.FieldFormatType)
			{
				case FieldFormatType.Raw:
					retVal = input;
					break;
				case FieldFormatType.DateTime:
					if (!string.IsNullOrEmpty(input))
					{
						DateTime datetime;
						bool formatparsedcorrectly;

						// Without a source format any text the current culture can parse is
						// accepted; otherwise the input must match SourceDateFormat exactly, with
						// extra whitespace allowed.
						if (string.IsNullOrEmpty(destFormat.SourceDateFormat))
						{
							formatparsedcorrectly = DateTime.TryParse(input, out datetime);
						}
						else
						{
							formatparsedcorrectly =
							DateTime.TryParseExact(input, new string[] {destFormat.SourceDateFormat}, System.Globalization.CultureInfo.CurrentCulture,
							System.Globalization.DateTimeStyles.AllowWhiteSpaces, out datetime);
						}

						if (formatparsedcorrectly)
						{
							var destinationDateFormat = destFormat.DestinationDateFormat;
							// Maps the standard one-letter .NET format codes to a localized label
							// for the comment; any other code is shown as stored.
							switch (destinationDateFormat)
							{
								case "d": // Short date
									destinationDateFormat = Strings.GetString("STR_ShortDate");
									break;
								case "D": // Long Date
									destinationDateFormat = Strings.GetString("STR_LongDate");;
									break;
								case "t": // Short time
									destinationDateFormat = Strings.GetString("STR_ShortTime");;
									break;
								case "g": // General (Short Date, Short time)
									destinationDateFormat = Strings.GetString("STR_GeneralDateTime");;
									break;
								case "f": // Long full date/time
									destinationDateFormat = Strings.GetString("STR_FullDateTime");;
									break;
								case "m": // Month/Day
									destinationDateFormat = Strings.GetString("STR_MonthDay");;
									break;
								case "y": // Month/Year
									destinationDateFormat = Strings.GetString("STR_MonthYear");;
									break;
							}
							Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Destination_DateFormat"), destinationDateFormat));
							// The date is written with the stored format string under the current
							// culture; unparseable input is passed through unchanged.
							retVal = datetime.ToString(destFormat.DestinationDateFormat);
						}
						else
						{
							retVal = input;
						}
					}
					break;
				case FieldFormatType.Currency:
					// Both format IDs are turned into pipe-delimited strings; an ID of 0 or one
					// the provider cannot find gives an empty string.
					string destCurrencyFormat = getCurrencyString(destFormat.DestinationCurrencyFormatID);
					string srcCurrencyFormat = getCurrencyString(destFormat.SourceCurrencyFormatID);

					if (!string.IsNullOrEmpty(destCurrencyFormat))
					{
						double d;
						if (string.IsNullOrEmpty(srcCurrencyFormat))
						{
							// Non-numeric input makes double.Parse throw FormatException, which
							// the Value getter turns into an empty value.
							d = double.Parse(input, System.Globalization.NumberStyles.Any);
						}
						else
						{
							Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Source_Currency_Format"), srcCurrencyFormat));
							d = double.Parse(input, System.Globalization.NumberStyles.Currency, parseCurrencyString(srcCurrencyFormat));
						}

						Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Destination_Currency_Format"), destCurrencyFormat));
						// Re-rendered with the "C" format using only the destination settings; for
						// example symbol $, grouping 3 with ",", 2 decimals and "." turn 1234.5
						// into $1,234.50 when the positive pattern is 0.
						retVal = d.ToString("C", parseCurrencyString(destCurrencyFormat));
					}
					break;
				case FieldFormatType.AlphaNumeric:
					ConfigModule docbase = new ConfigModule(Session);
					TemplateFieldMask srcMask = docbase.GetFieldMask(destField.SourceMask);
					TemplateFieldMask destMask = docbase.GetFieldMask(destField.DestinationMask);
					// A mask lookup that returns null is replaced by a default TemplateFieldMask
					// so FormatMask still receives objects.
					srcMask = srcMask ?? new TemplateFieldMask();
					destMask = destMask ?? new TemplateFieldMask();
					retVal = FormatMask(srcMask.Mask, srcMask.StaticChars, destMask.Mask, destMask.StaticChars, input, destMask.Punctuation);
					break;
				default:
					// Any format type not handled above throws InvalidOperationException.
					throw new InvalidOperationException(@"An unrecognized format has been encountered.");
			}

			// Casing flags are applied last to every formatted result.
			return correctCasing(retVal, destFormat.FormatFlags);
		}

		private string FormatMask(string inputMask, string inputStaticChars, string outputMask, string outputStaticChars, string input, bool punctuation)
		{
			bool punctuationRemoved = punctuation;
			// The list is empty, so the removal pattern built below is [^a-zA-Z0-9] and strips
			// every character that is not an ASCII letter or digit.
			char[] punctuationList = "".ToCharArray();

			// if the input matches the output mask then we're done here, so do nothing
			if (CompareMaskToValue(outputMask, outputStaticChars, input))
			{
				// In mask strings 'X' marks a data position and 'S' a static position, whose
				// character sits at the same index in the static-chars string.
				Comments.Add(new DocCompComments(Strings.GetString("STR_DC_FormatMask_Input_Matches_Outputmask")));
				Comments.Add(new DocCompComments(Strings.GetString("STR_DC_OutputMask"), outputMask));
				return input;
			}
			
			string retVal = input;

			// Use the input mask to strip the static characters from the input, and compare to make sure we're not messing it up
			if (!string.IsNullOrEmpty(inputMask))
			{
				// if the input matches its mask
				if (CompareMaskToValue(inputMask, inputStaticChars, retVal))
				{
					// Strip out the correct characters based on the input mask
					retVal = StripInputMask(inputMask, retVal);
				}
				else
				{
					// Input that does not fit its declared mask is returned as is, skipping
					// punctuation removal and the output mask.
					Comments.Add(new DocCompComments(Strings.GetString("STR_DC_FormatMask_Input_DoesnotMatch_InputMask")));
					Comments.Add(new DocCompComments(Strings.GetString("STR_DC_InputMask"), inputMask));
					return input;
				}
			}

			if (punctuationRemoved)
			{
				// Strip all illegal characters
				string regex = "[^a-zA-Z0-9";
				foreach (char c in punctuationList)
				{
					// If it's a regex character, prepend a backslash            
					if (c == '.' || c == '$' || c == '^' || c == '{' || c == '[' || c == '(' || c == '|' || c == ')' || c == ']' || c == '}' || c == '*' || c == '+' || c == '?' || c == '-' || c == '\\')
						regex += "\\";
					regex += c;
				}
				regex += "]";

				// Runs before output sizing, so the 'X' count below applies to the stripped text.
				retVal = Regex.Replace(retVal, regex, string.Empty);
			}

			if (!string.IsNullOrEmpty(outputMask))
			{
				char[] destMask = outputMask.ToCharArray();
				char[] destStaticChars = outputStaticChars.ToCharArray();

				// Only 'X' positions take input characters; the text is then cut or space-padded
				// to exactly that count.
				int numChars = Array.FindAll(destMask, c => c == 'X').Length;

				// Match input length to number of characters in mask
				if (retVal.Length > numChars)
				{
					// Example: mask XXXSXX with static char '-' at index 3 has 5 data slots, so
					// input 1234567 is cut to 12345.
					retVal = retVal.Substring(0, numChars);
				}
				else if (retVal.Length < numChars)
				{
					char c = ' ';
					while (retVal.Length < numChars)
					{
						// Example: with the same mask, input 123 becomes "123  " before static
						// characters are placed.
						retVal += c;
					}
				}

				// Place static characters
				for (int i = 0; i < destMask.Length; i++)
				{
					// Inserting left to right keeps retVal index i aligned with mask index i,
					// because every earlier 'S' is already in place; 12345 becomes 123-45.
					if (destMask[i] == 'S')
					{
						retVal = retVal.Insert(i, destStaticChars[i].ToString());
					}
				}
			} 

			// Also reached with no output mask, in which case only input-mask stripping and
			// punctuation removal were applied.
			Comments.Add(new DocCompComments(Strings.GetString("STR_DC_FormatMask_Success")));
			Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Applied_OutputMask"), outputMask));
			return retVal;
		}

		public Bitmap GetBarcodeValues(string data)
		{
			// Same cache lookup as IsBarcode; a field missing from TemplateFields throws
			// KeyNotFoundException.
			TemplateFieldFormat templateFieldFormat = this.PlaceholderCache.TemplateFields[Field.ID].TemplateFieldFormat;

			// Starts from fixed defaults and overrides height and width only when the field gives
			// positive values.
			BarcodeGenerationProperties barcodeProperties = new BarcodeGenerationProperties(50, 50, 100, 3, true, true);

			if (templateFieldFormat.BarcodeHeight > 0)
			{
				// A configured height below the default minimum bar height lowers that minimum
				// too, so the minimum does not exceed the requested height.
				if (templateFieldFormat.BarcodeHeight < barcodeProperties.MinimumBarHeight)
				{
					barcodeProperties.MinimumBarHeight = templateFieldFormat.BarcodeHeight.ConvertToInt32();
				}
				barcodeProperties.Height = templateFieldFormat.BarcodeHeight.ConvertToInt32();
			}

			if (templateFieldFormat.BarcodeWidth > 0)
			{
				barcodeProperties.Width = templateFieldFormat.BarcodeWidth.ConvertToInt32();
			}

			// Checksum text is always hidden, while the human-readable text follows
			// HideBarcodeText.
			barcodeProperties.ShowText = !templateFieldFormat.HideBarcodeText;
			barcodeProperties.ShowTextCheckSum = false;

			Accusoft.BarcodeXpressSdk.BarcodeType barcodeType;
			switch (templateFieldFormat.BarcodeOutputType)
			{
				case BarcodeOutputType.Code39:
					// Code39 input is uppercased, and every character other than letters, digits,
					// space and - + . $ / % is removed before encoding.
					data = data.ToUpper();
					data = Regex.Replace(data, @"[^\p{L}\p{N}\-\+\.\$\/% ]+", string.Empty, RegexOptions.Compiled);
					barcodeType = Accusoft.BarcodeXpressSdk.BarcodeType.Code39;
					break;
				case BarcodeOutputType.UPCA:
					barcodeType = Accusoft.BarcodeXpressSdk.BarcodeType.UPCA;
					break;
				case BarcodeOutputType.PDF417:
					barcodeType = Accusoft.BarcodeXpressSdk.BarcodeType.PDF417;
					break;
				case BarcodeOutputType.DataMatrix:
					barcodeType = Accusoft.BarcodeXpressSdk.BarcodeType.DataMatrix;
					break;
				case BarcodeOutputType.QR:
					barcodeType = Accusoft.BarcodeXpressSdk.BarcodeType.QRCode;
					break;
				case BarcodeOutputType.Code128A:
					barcodeType = Accusoft.BarcodeXpressSdk.BarcodeType.Code128;
					break;
				default:
					// Output types not listed fall back to BarcodeType.Unknown and are passed to
					// the generator as such.
					barcodeType = Accusoft.BarcodeXpressSdk.BarcodeType.Unknown;
					break;
			}

			// The generator is disposed after creating the bitmap, and the returned Bitmap goes to
			// the caller.
			using (BarcodeGenerator generator = new BarcodeGenerator(barcodeProperties, true))
			{
				return generator.CreateBarcode(barcodeType, data);
			}
		}

		/// <summary>
		/// This compares a given mask to a given value.  If the value matches the mask (assuming static text), this function
		/// returns true.  Otherwise it returns false.
		/// </summary>
		/// <param name="mask">The mask with which to compare the string.</param>
		/// <param name="staticText">The static characters of the mask.</param>
		/// <param name="value">The input to be tested for masking.</param>
		/// <returns></returns>
		private bool CompareMaskToValue(string mask, string staticText, string value)
		{
			// An empty mask or value never matches, so an empty output mask always continues to
			// the formatting steps.
			if (string.IsNullOrEmpty(mask) || string.IsNullOrEmpty(value))
			{
				return false;
			}

			// Positions are compared index by index, so lengths must agree; for example, 123-45
			// and XXXSXX both have length 6.
			if (mask.Length != value.Length)
			{
				return false;
			}

			char[] m = mask.ToCharArray();
			char[] s = staticText.ToCharArray();
			char[] v = value.ToCharArray();

			for (int i = 0; i < value.Length; i++)
			{
				// Only 'S' positions are checked and staticText is indexed at each, so it must
				// extend to the last 'S'; data positions accept any character.
				if (m[i] == 'S' && s[i] != v[i])
				{
					return false;
				}
			}

			return true;
		}


		/// <summary>
		/// Given a mask and its input, remove the static text from the input.  The input must match the mask first.
		/// </summary>
		/// <param name="mask">A mask matching that of the input.</param>
		/// <param name="value">The input to the mask.</param>
		/// <returns>The value of the input, with the static text removed.</returns>
		private string StripInputMask(string mask, string value)
		{
			char[] m = mask.ToCharArray();

			// Walks from the end so each removal leaves the indexes still to be checked unchanged;
			// 123-45 with mask XXXSXX becomes 12345.
			for (int i = mask.Length - 1; i >= 0; i--)
			{
				if (m[i] == 'S')
				{
					value = value.Remove(i, 1);
				}
			}

			return value;
		}

		protected static System.Globalization.NumberFormatInfo parseCurrencyString(string currency)
		{
			// Expects the six fields makeCurrencyString writes (symbol, grouping digits, group
			// separator, decimal places, decimal separator, mask number); a symbol or separator
			// containing '|' changes the count and throws ArgumentException.
			string[] values = currency.Split('|');
			if (values.Length != 6)
				throw new ArgumentException("Invalid number of parameters for Currency Formatting: " + currency);

			string symbol = values[0];
			// A single grouping size, such as 3, repeats across the whole integer part.
			int[] groupSizes = {Meldanix.Common.OnBaseUtility.ConvertToInt32(values[1])};
			string groupSep = values[2];
			long digits = Convert.ToInt64(values[3]);
			string decSep = values[4];
			CurrencyMask mask = (CurrencyMask) Convert.ToInt64(values[5]);

			System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
			// The symbol and group separator are set only when their mask bits are present;
			// otherwise the new NumberFormatInfo keeps its invariant defaults.
			if (currencyContains(mask, CurrencyMask.Sign))
			{
				nfi.CurrencySymbol = symbol;
			}
			nfi.CurrencyGroupSizes = groupSizes;
			if (currencyContains(mask, CurrencyMask.ThousandsSeparator)& !string.IsNullOrEmpty(groupSep))
			{
				nfi.CurrencyGroupSeparator = groupSep;
				nfi.NumberGroupSeparator = groupSep;
			}
			nfi.CurrencyPositivePattern = getPositivePattern(mask).ConvertToInt32();
			nfi.CurrencyNegativePattern = getNegativePattern(mask).ConvertToInt32();
			nfi.CurrencyDecimalDigits = digits.ConvertToInt32();
			nfi.NumberDecimalDigits = nfi.CurrencyDecimalDigits;
			// An empty decimal separator keeps the default '.'.
			if (!string.IsNullOrEmpty(decSep))
			{
				nfi.CurrencyDecimalSeparator = decSep;
				nfi.NumberDecimalSeparator = decSep;
			}

			return nfi;
		}
		
		private static bool currencyContains(CurrencyMask val, CurrencyMask option)
		{
			// True only when every bit of option is set in val.
			return ((val & option) == option);
		}

		private static long getPositivePattern(CurrencyMask cm)
		{
			int val = 0;
			// LeadingChar adds 1 and LeadingSpace adds 2, giving 0 to 3, the range
			// CurrencyPositivePattern accepts.
			if (currencyContains(cm, CurrencyMask.LeadingChar))
				val += 1;
			if (currencyContains(cm, CurrencyMask.LeadingSpace))
				val += 2;
			return val;
		}

		private static long getNegativePattern(CurrencyMask cm)
		{
			var parens_neg = currencyContains(cm, CurrencyMask.ZeroWithParens);
			var leadchar_neg = currencyContains(cm, CurrencyMask.NegativeSign);
			var space_neg = currencyContains(cm, CurrencyMask.SeparateNeg);
			var trailchar_neg = currencyContains(cm, CurrencyMask.TrailingChar);
			var negsign_neg = currencyContains(cm, CurrencyMask.TrailingNegative);

			// Rules are tried in order and the first match gives a CurrencyNegativePattern value
			// from 0 to 15; for example, no flags returns 0, and NegativeSign alone fails rules 0
			// and 1 and returns 2.
			if (!leadchar_neg && !trailchar_neg && !negsign_neg)
			{
				return 0;
			}

			if (leadchar_neg & space_neg & !trailchar_neg && !negsign_neg && !parens_neg)
			{
				return 1;
			}

			if (leadchar_neg && !space_neg && !trailchar_neg && !negsign_neg && !parens_neg)
			{
				return 2;
			}

			if (leadchar_neg && !trailchar_neg && !negsign_neg && parens_neg)
			{
				return 3;
			}

			if (!leadchar_neg & trailchar_neg && !negsign_neg)
			{
				return 4;
			}

			if (leadchar_neg & trailchar_neg && !parens_neg && !negsign_neg)
			{
				return 5;
			}

			if (leadchar_neg & trailchar_neg & parens_neg & !space_neg && !negsign_neg)
			{
				return 6;
			}

			if (leadchar_neg & trailchar_neg & parens_neg & space_neg && !negsign_neg)
			{
				return 7;
			}

			if (leadchar_neg & trailchar_neg && !parens_neg & negsign_neg)
			{
				return 8;
			}

			if (leadchar_neg && !trailchar_neg && !parens_neg & space_neg & negsign_neg)
			{
				return 9;
			}

			if (leadchar_neg & trailchar_neg & parens_neg & space_neg & negsign_neg)
			{
				return 10;
			}

			if (leadchar_neg && !trailchar_neg & parens_neg & negsign_neg)
			{
				return 11;
			}

			if (leadchar_neg && !trailchar_neg && !parens_neg && !space_neg & negsign_neg)
			{
				return 12;
			}

			if (leadchar_neg & trailchar_neg & parens_neg && !space_neg & negsign_neg)
			{
				return 13;
			}

			if (!leadchar_neg && !trailchar_neg & negsign_neg)
			{
				return 14;
			}

			if (!leadchar_neg & trailchar_neg & negsign_neg)
			{
				return 15;
			}

			// A combination matching no rule throws, and the message includes the mask's numeric
			// value.
			throw new InvalidOperationException("Invalid combination of a Currency Format's Negative Pattern. (" + ((int)cm).ConvertToInt32().ToString() + ")");
		}

		private string getCurrencyString(long currencyId)
		{
			// An ID of 0 means no format and skips the provider lookup.
			var currencyFormat = currencyId != 0
				? (
					CurrencyFormat)Session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyId) 
				: null;

			// won't find something if set to none...so return empty string.
			return currencyFormat == null ? string.Empty : makeCurrencyString(currencyFormat);
		}

		private static string makeCurrencyString(CurrencyFormat cf)
		{
			var sb = new StringBuilder();
			// Field order here must match the indexes parseCurrencyString reads.
			sb.Append(cf.CurrencySymbol).Append("|").Append(cf.GroupingDigits)
				.Append("|").Append(cf.GroupingSymbol).Append("|")
				.Append(cf.DecimalPlaces).Append("|").Append(cf.DecimalSymbol)
				.Append("|").Append((long)cf.CurrencyMask);
			return sb.ToString();
		}

		private string correctCasing(string input, FieldFormatFlags formatFlags)
		{
			// Null or empty input returns an empty string.
			if (string.IsNullOrEmpty(input))
				return string.Empty;

			string retVal = string.Empty;
			// Lowercase takes precedence over uppercase, which takes precedence over first-letter
			// capitals; with none of the three flags the input is returned unchanged.
			if (((long)formatFlags & (long)FieldFormatFlags.AllLowercase) == (long)FieldFormatFlags.AllLowercase)
			{
				retVal = input.ToLower();
			}
			else if (((long)formatFlags & (long)FieldFormatFlags.AllUppercase) == (long)FieldFormatFlags.AllUppercase)
			{
				retVal = input.ToUpper();
			}
			else if (((long)formatFlags & (long)FieldFormatFlags.FirstLetterCapital) == (long)FieldFormatFlags.FirstLetterCapital)
			{
				StringBuilder sb = new StringBuilder(input.Length);
				bool capitalize = false;

				for (int charsIndex = 0; charsIndex < input.Length; charsIndex++)
				{
					// Whitespace arms capitalization for the next letter, and non-letters in
					// between leave it armed, so "hello (world" becomes "Hello (World".
					if (char.IsWhiteSpace(input[charsIndex]))
					{
						capitalize = true;
						sb.Append(input[charsIndex]);
					}
					else if (char.IsLetter(input[charsIndex]) && (charsIndex == 0 | capitalize))
					{
						capitalize = false;
						sb.Append(char.ToUpper(input[charsIndex]));
					}
					else if (char.IsLetter(input[charsIndex]))
					{
						// Letters not at a word start are lowercased, so "mcDONALD" becomes
						// "Mcdonald".
						sb.Append(char.ToLower(input[charsIndex]));
					}
					else
					{
						sb.Append(input[charsIndex]);
					}
				}
				retVal = sb.ToString();
			}
			else
			{
				return input;
			}

			return retVal;
		}
		/// <summary>
		/// Supplied by each subclass and called lazily from the Value getter whenever the stored
		/// value is null.
		/// </summary>
		protected abstract object getValue();
		private RepeatingPlaceholderData _scopedRepeaterPlaceholderData;
	}
}
