namespace Meldanix.ReportingDashboards.Shared.Core.SqlQueryEngine
{
	using System.Text.RegularExpressions;

	/// <summary>
	/// The set of regular expressions used for Input and Macro parsing
	/// This allows us to use compiled Regex objects that can be referenced throughout the codebase
	/// </summary>
	public static class ParseRegex
	{
		// constants for regex strings
		public const string strInputParameter = @"((?<!@)@{(?<paramSymbol>\w+)})";
		public const string strRSInputParameter = @"((?<!@)@(?<paramSymbol>\w+))";
		public const string strRSALLOption = @"'\s*<<ALL>>\s*',\s*'\s*{ALL}\s*'";
		public const string strRSALLOptionORA = @"N'\s*<<ALL>>\s*',\s*N'\s*{ALL}\s*'";
		/// <summary>
		/// Requires the ##OB_ prefix, and a third # before it stops a match, so ###OB_ text is left
		/// alone.
		/// </summary>
		public const string strMacroName = @"(?<!#)##OB_(?<macroName>\w+)";
		/// <summary>
		/// The lazy .*? stops at the first )} pair, so an argument that itself contains )} is cut
		/// short there.
		/// </summary>
		public const string strMacroArgsGlob = @"(?<args>\{\((?<argsGlob>.*?)\)\})";
		/// <summary>
		/// A field is a double-quoted run, a single-quoted run or an unquoted run up to a comma;
		/// quotes keep their commas, and empty fields between two commas yield no match.
		/// </summary>
		public const string strCsvParser = "\"[^\"\\r\\n]+\"|'[^'\\r\\n]+'|[^,\\r\\n]+";

		/// <summary>
		/// CSV Parser
		/// Always Use CultureInvariant due to Compiled
		/// </summary>
		public static Regex CsvParser = new Regex(strCsvParser, RegexOptions.Compiled | RegexOptions.CultureInvariant);

		/// <summary>
		/// Input Parameter
		/// Always Use CultureInvariant due to Compiled
		/// </summary>
		public static Regex InputParameter = new Regex(strInputParameter, RegexOptions.Compiled | RegexOptions.CultureInvariant);

		/// <summary>
		/// RS Input Parameter
		/// Always Use CultureInvariant due to Compiled
		/// </summary>
		public static Regex RSInputParameter = new Regex(strRSInputParameter, RegexOptions.Compiled | RegexOptions.CultureInvariant);

		/// <summary>
		/// RS All Option
		/// Always Use CultureInvariant due to Compiled
		/// </summary>
		public static Regex RSAllOption = new Regex(strRSALLOption, RegexOptions.Compiled | RegexOptions.CultureInvariant);

		/// <summary>
		/// RS All Option in Oracle
		/// Always Use CultureInvariant due to Compiled
		/// </summary>
		public static Regex RSAllOptionORA = new Regex(strRSALLOptionORA, RegexOptions.Compiled | RegexOptions.CultureInvariant);

		/// <summary>
		/// Macro References
		/// Always Use CultureInvariant due to Compiled
		/// </summary>
		public static Regex MacroReference = new Regex(string.Concat(strMacroName, @"((", strMacroArgsGlob, "){1})?"), RegexOptions.Compiled | RegexOptions.CultureInvariant);
	}
}
