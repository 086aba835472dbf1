using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;

namespace Meldanix.Localization
{
	/// <summary>
	/// A class to handle global string related operations throughout the Web.
	/// </summary>
	public static class Strings
	{
		// Resource keys that callers name through nameof(Strings.STR_...); each value is its own name.
		public const string STR_NO_PROPERTY_NAMES_CONFIGURED = "STR_NO_PROPERTY_NAMES_CONFIGURED";
		public const string STR_OS_PROPERTY = "STR_OS_PROPERTY";
		public const string STR_RC_HEADER = "STR_RC_HEADER";
		public const string STR_RC_NO = "STR_RC_NO";
		public const string STR_RC_ONRAMP_PROPS = "STR_RC_ONRAMP_PROPS";
		public const string STR_RC_PROPERTY_NAME = "STR_RC_PROPERTY_NAME";
		public const string STR_RC_QUERY_PARAMETER = "STR_RC_QUERY_PARAMETER";
		public const string STR_RC_URL_PARAMETER = "STR_RC_URL_PARAMETER";
		public const string STR_RC_YES = "STR_RC_YES";
		public const string STR_SET_PROP_ALL_INSTANCES = "STR_SET_PROP_ALL_INSTANCES";
		public const string STR_WF_SET_PROP_MSGITEM = "STR_WF_SET_PROP_MSGITEM";

		public enum StringEscapeType
		{
			None = -1,
			HTML,
			JavaScript,
			VBScript,
			DotNet,
			XML,
			HTMLAttribute,
			// The short name callers also use.
			JS = JavaScript,
			JSON = 6,
			// Text that is to stand as a composite format string: braces are doubled, so that a later
			// string.Format shows them literally.
			FormatItem = 7,
		}

		/// <summary>
		/// Replaces {STR_RC_...} tokens with their looked-up text before the positional values are
		/// filled in. For example, "{STR_RC_OK} {0}" first becomes "Ok {0}", and then the argument
		/// is substituted.
		/// </summary>
		public static string Format(string format, params object[] args)
		{
			Assembly callingAssembly = Assembly.GetCallingAssembly();
			return string.Format(_resourceStringFormatter.Replace(format, m => getStringInternal(m.Groups["ResourceKey"].Value, null, StringEscapeType.None, callingAssembly)), args);
		}

		/// <summary>
		/// Gets an array of localized string values for an array of Resource Keys
		/// </summary>
		/// <param name="keys">An array of ResourceKeys</param>
		/// <returns>An array Localized String</returns>
		public static string[] GetStrings(params string[] keys)
		{
			Assembly callingAssembly = Assembly.GetCallingAssembly();
			string[] allStrings = new string[keys.Length];
			for (int i = 0; i < keys.Length; i++)
			{
				allStrings[i] = getStringInternal(keys[i], null, StringEscapeType.None, callingAssembly);
			}
			return allStrings;
		}

		/// <summary>
		/// Gets an array of localized string values for an array of Resource Keys given a CultureInfo object
		/// </summary>
		/// <param name="culture">A CultureInfo object corresponding to the desired language</param>
		/// <param name="keys">An array of ResourceKeys</param>
		/// <returns>An array of Localized Strings</returns>
		public static string[] GetStrings(CultureInfo culture, params string[] keys)
		{
			Assembly callingAssembly = Assembly.GetCallingAssembly();
			string[] allStrings = new string[keys.Length];
			for (int i = 0; i < keys.Length; i++)
			{
				allStrings[i] = getStringInternal(keys[i], culture, StringEscapeType.None, callingAssembly);
			}
			return allStrings;
		}

		/// <summary>
		/// Gets the string corresponding to a given resource key
		/// </summary>
		/// <param name="key">A ResourceKey</param>
		/// <param name="assembly">An Assembly whose str.resource file will be searched</param>
		/// <param name="escapeType">Type of escapes to apply to the string.</param>
		/// <param name="formatValues">Optional: one or more String.Format string keys (in format: {0}) and their corresponding values.</param>
		/// <returns>A Localized String</returns>
		public static string GetString(string key, Assembly assembly, StringEscapeType escapeType,
			params object[] formatValues)
		{
			return getStringInternal(key, null, escapeType, assembly, formatValues);
		}

		/// <summary>
		/// Gets the string corresponding to a given resource key
		/// </summary>
		/// <param name="key">A ResourceKey</param>
		/// <param name="assembly">An Assembly whose str.resource file will be searched</param>
		/// <param name="formatValues">Optional: one or more String.Format string keys (in format: {0}) and their corresponding values.</param>
		/// <returns>A Localized String</returns>
		public static string GetString(string key, Assembly assembly, params object[] formatValues)
		{
			return getStringInternal(key, null, StringEscapeType.None, assembly, formatValues);
		}

		/// <summary>
		/// Gets the string corresponding to a given resource key
		/// </summary>
		/// <param name="key">A ResourceKey</param>
		/// <param name="formatValues">Optional: one or more String.Format string keys (in format: {0}) and their corresponding values.</param>
		/// <returns>A Localized String</returns>
		public static string GetString(string key, params object[] formatValues)
		{
			// GetCallingAssembly must be called here, in the public overload, so that it names the
			// caller's assembly rather than this library.
			return getStringInternal(key, null, StringEscapeType.None, Assembly.GetCallingAssembly(), formatValues);
		}

		/// <summary>
		/// Gets the string corresponding to a given resource key and CultureInfo
		/// </summary>
		/// <param name="key">A ResourceKey</param>
		/// <param name="info">A CultureInfo object corresponding to the desired language</param>
		/// <param name="formatValues">Optional: one or more String.Format string keys (in format: {0}) and their corresponding values.</param>
		/// <returns>A Localized String</returns>
		public static string GetString(string key, CultureInfo info, params object[] formatValues)
		{
			return getStringInternal(key, info, StringEscapeType.None, Assembly.GetCallingAssembly(), formatValues);
		}

		/// <summary>
		/// Gets the string corresponding to a given resource key
		/// </summary>
		/// <param name="key">A ResourceKey</param>
		/// <param name="escapeType">Type of escapes to apply to the string.</param>
		/// <param name="formatValues">Optional: one or more String.Format string keys (in format: {0}) and their corresponding values.</param>
		/// <returns>A Localized String</returns>
		public static string GetString(string key, StringEscapeType escapeType, params object[] formatValues)
		{
			return getStringInternal(key, null, escapeType, Assembly.GetCallingAssembly(), formatValues);
		}

		/// <summary>
		/// Gets the string corresponding to a given resource key and CultureInfo
		/// </summary>
		/// <param name="key">A ResourceKey</param>
		/// <param name="info">A CultureInfo object corresponding to the desired language</param>
		/// <param name="escapeType">Type of escapes to apply to the string.</param>
		/// <param name="formatValues">Optional: one or more String.Format string keys (in format: {0}) and their corresponding values.</param>
		/// <returns>A Localized String</returns>
		public static string GetString(string key, CultureInfo info, StringEscapeType escapeType, params object[] formatValues)
		{
			return getStringInternal(key, info, escapeType, Assembly.GetCallingAssembly(), formatValues);
		}

		/// <summary>
		/// Lookup order is this library's own texts, then the same key in upper case, then the
		/// calling assembly, then the key itself. A null culture lets ResourceManager use the
		/// current UI culture.
		/// </summary>
		private static string getStringInternal(string key, CultureInfo info, StringEscapeType escapeType, Assembly callingAssembly, params object[] formatValues)
		{
			string result = _resourceManager.GetString(key, info);

			// If the string couldn't be found, try using the key as all uppercase, just in case caller passed lowercase or mixed case
			if (result == null)
			{
				string uppercaseKey = key.ToUpperInvariant();
				// The second lookup is skipped when upper-casing does not change the key, which
				// avoids a duplicate search.
				if (!uppercaseKey.Equals(key, StringComparison.Ordinal))
				{
					result = _resourceManager.GetString(uppercaseKey, info);
				}
			}

			// An empty text from this library is treated as missing, so the calling assembly is
			// still searched.
			if (result == null || result.Length == 0)
			{
				result = CallingAssemblyStrings.GetString(key, info, callingAssembly);
				// An empty text from the calling assembly is kept as a deliberate blank, except
				// when info is the cached en-US instance. The check compares references, so
				// another en-US object does not count. In that case the key is shown instead.
				if (result == null || ((result.Length == 0) && ((object)info == (object)_enUSCulture)))
				{
					result = key;
				}
			}

			// Format the result, if necessary
			if (formatValues.Length > 0 && result != null)
			{
				result = string.Format(result, formatValues);
			}

			return EscapeString(result, escapeType);
		}

		/// <summary>
		/// Escapes the given string with the desired StringEscapeType
		/// </summary>
		/// <param name="toEscape">A string</param>
		/// <param name="escapeType">The type of escape to perform</param>
		/// <returns>An escaped version of the input string</returns>
		public static string EscapeString(string toEscape, StringEscapeType escapeType)
		{
			string escapedText = "";
			if (!string.IsNullOrEmpty(toEscape))
			{
				switch (escapeType)
				{
					case StringEscapeType.None:
						escapedText = toEscape;
						break;
					case StringEscapeType.HTML:
						escapedText = toEscape.Replace("\"", "&#34;");
						escapedText = escapedText.Replace("'", "&#39;");
						escapedText = escapedText.Replace("\r\n", "<br/>"); // Carriage return and line feed
						escapedText = escapedText.Replace("\t", "&nbsp;&nbsp;&nbsp;&nbsp;"); // TAB - for IE tabular alignment
						break;
					case StringEscapeType.JavaScript:
						// Backslash has to be replaced first; otherwise the backslashes introduced
						// by later replacements would be escaped again.
						escapedText = toEscape.Replace("\\", @"\u005C");  // Backslash must be first, or it'll bite you
						escapedText = escapedText.Replace("'", @"\u0027");
						escapedText = escapedText.Replace("\"", @"\u0022");
						escapedText = escapedText.Replace("\r", @"\u000D");  // Carriage return
						escapedText = escapedText.Replace("\n", @"\u000A");  // Line feed - needed for JS string const to span lines
						escapedText = escapedText.Replace("<", @"\u003c");  // < and > and / should always be escaped to avoid XSS attacks
						escapedText = escapedText.Replace(">", @"\u003e");
						escapedText = escapedText.Replace("/", @"\u002f");
						escapedText = escapedText.Replace("\x8", @"\b");  // backspace
						escapedText = escapedText.Replace("\t", @"\t");  // TAB
						break;
					case StringEscapeType.VBScript:
						// Each quote closes the VBScript string literal, concatenates the
						// character code, and reopens the literal.
						escapedText = toEscape.Replace("\"", @""" & Chr(34) & """);
						escapedText = escapedText.Replace("'", @""" & Chr(39) & """);
						escapedText = escapedText.Replace("\r", @""" & Chr(13) & """);  // Carriage return
						escapedText = escapedText.Replace("\n", @""" & Chr(10) & """);  // Line feed
						break;
					// These replacements turn literal sequences such as the two characters
					// backslash and n into real line breaks and tabs. "\\r\\n" has to come before
					// "\\n", or the "\\r" would be left behind.
					case StringEscapeType.DotNet:
						string tab = '\t'.ToString(); // Handle platorm specific tab handling through the ".NET" encoding
						escapedText =
							toEscape.Replace("\\r\\n", Environment.NewLine)
									.Replace("\\n", Environment.NewLine)
									.Replace("%n", Environment.NewLine)
									.Replace("\\t", tab)
									.Replace("%t", tab);
						break;
					case StringEscapeType.XML:
						StringBuilder query = new StringBuilder(toEscape);
						// The ampersand has to be replaced first so that the entities added
						// afterwards are not escaped a second time.
						query.Replace("&", "&amp;").Replace(">", "&gt;").Replace("<", "&lt;").Replace("\"", "&quot;").Replace("'", "&apos;");
						escapedText = query.ToString();
						break;
					case StringEscapeType.FormatItem:
						escapedText = toEscape.Replace("{", "{{").Replace("}", "}}");
						break;
					case StringEscapeType.HTMLAttribute:
						throw new NotImplementedException("HTML Attribute has not been implemented as an escapeType");
					default:
						throw new InvalidOperationException("[Failed to Escape String: Invalid escapeType value]");
				}
			}
			return escapedText;
		}

		// We want to avoid calling CultureInfo.CreateSpecificCulture("en-US") too much (it's expensive), so we cache it here
		private static CultureInfo _enUSCulture = CultureInfo.CreateSpecificCulture("en-US");

		private static ResourceManager _resourceManager =
			new ResourceManager("Meldanix.Localization.strings", Assembly.GetExecutingAssembly());

		/// <summary>
		/// The key is the text between the braces, starting with STR_RC_ and containing no
		/// whitespace.
		/// </summary>
		private static Regex _resourceStringFormatter =
			new Regex("{(?<ResourceKey>STR_RC_[\\S]*)}", RegexOptions.Compiled);
	}
}
