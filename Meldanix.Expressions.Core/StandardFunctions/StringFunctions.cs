using Meldanix.Expressions.Attributes;
using Meldanix.Expressions.StandardFunctions;
using Meldanix.Types;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Meldanix.Expressions.Core.StandardFunctions
{
	/// <summary>
	/// Internal implementation of string functions.
	/// </summary>
	internal class StringFunctions : IStringFunctions
	{
		private readonly IExpressionUtilsInternal _expressionUtils;

		/// <summary>
		/// Initializes an instance of <see cref="StringFunctions"/>.
		/// </summary>
		/// <param name="expressionUtils">
		/// The expression utilities service for string function implementations to use, for example, <see cref="IExpressionUtilsInternal"/>
		/// which is an internal component which provides common utimities to avoid repeticious code in the many string functions.
		/// Service container creates and provides this service unless provided.
		/// </param>
		public StringFunctions(
			IExpressionUtilsInternal expressionUtils)
		{
			Guard.VerifyArgumentNotNull( expressionUtils, nameof( expressionUtils ) );
			_expressionUtils = expressionUtils;
		}

		#region DLL Imports

		[DllImport( "oleaut32.dll", EntryPoint = "VarFormat" )]
		private extern static int VarFormat( ref object objIn, [MarshalAs( UnmanagedType.LPWStr )] string format, int firstDay, int firstWeek, uint flags, [MarshalAs( UnmanagedType.BStr )] out string result );

		#endregion // DLL Imports

		#region Functions

		/// <summary>
		/// Pads a string on the right with <paramref name="TextToAppend"/>.
		/// </summary>
		/// <remarks>
		/// Returns Empty string ("") if <paramref name="Value"/> cannot be converted into a string.
		/// </remarks>
		/// <example>
		/// <code>
		/// Append("abc", ".docx")
		/// Returns: abc.docx
		/// 
		/// Append("abc", "_data")
		/// Returns: abc_data
		/// </code>
		/// </example>
		[Function( "STR_EXPR_APPEND_FUNC_DESC" )]
		[FunctionParameter( "Value" )]
		[FunctionParameter( "TextToAppend" )]
		public object Append( IEvaluateContext context, string functionName, object[] args )
		{
			return HandleAppendOrPrepend( true, context, functionName, args );
		}

		/// <summary>
		/// Searches for all matches of <paramref name="RegEx_Pattern"/> on <paramref name="String"/>
		/// and returns the values of all captures of all groups of each match as an array.
		/// </summary>
		/// <remarks>
		/// Throws <see cref="System.ArgumentException"/> if <paramref name="RegEx_Pattern"/> is invalid.
		/// </remarks>
		/// <example>
		/// <code>
		/// Captures("Client# 12-122", "(Client#|Case#)\s?([0-9\-]+)" )
		/// Returns: [ "Client# 12-122", "Client#", "12-122" ]
		/// </code>
		/// </example>
		[Function( "STR_EXPR_CAPTURES_FUNC_DESC" )]
		[FunctionParameter( "String" )]
		[FunctionParameter( "RegEx_Pattern" )]
		[FunctionParameter( "IgnoreCase" )]
		public object Captures( IEvaluateContext context, string functionName, object[] args )
		{
			// Every argument goes through HandleArrayValue before conversion. The pattern string
			// is handed to the regex engine as is, so callers that want literal text should pass
			// it through EscapeRegex first.
			string Value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			string regexPattern = Convert.ToString( _expressionUtils.HandleArrayValue( args[1] ) );
			bool ignoreCase = _expressionUtils.ConvertToBoolean( context, _expressionUtils.HandleArrayValue( args[2] ) );

			// Singleline lets '.' match newline characters, so patterns can span line breaks in
			// multi-line field values. The same option set is built in IsMatch, Match, Matches and
			// Replace, so all regex functions behave alike.
			RegexOptions options = RegexOptions.Singleline;
			if( ignoreCase )
				options |= RegexOptions.IgnoreCase;

			// The pattern is compiled on every call, with no timeout. An invalid pattern throws
			// ArgumentException out of the function rather than returning an empty result.
			Regex regex = new Regex( regexPattern, options );
			var matches = regex.Matches( Value );

			var directivesList = new List<string>();
			foreach( Match match in matches )
			{
				// Group 0 is the whole match, so each match contributes the full matched text
				// first and then each numbered group. For the documented example this gives
				// "Client# 12-122", "Client#", "12-122".
				foreach( Group group in match.Groups )
				{
					// A group that repeats contributes one entry per capture, and a group that did
					// not participate contributes none. The result length can therefore differ
					// from match count times group count.
					foreach( Capture capture in group.Captures )
					{
						directivesList.Add( capture.Value );
					}
				}
			}

			object matchResults = directivesList.ToArray();

			_expressionUtils.TraceFunctionCall( context, functionName, matchResults, Value, regexPattern, ignoreCase );
			return matchResults;
		}

		/// <summary>
		/// Combines a <see cref="System.Array"/> into string split by Delimiter.
		/// </summary>
		/// <remarks>
		/// Returns <paramref name="Array"/> converted to a string if it is not an array, or Empty string ("") if it is null.
		/// </remarks>
		/// <example>
		/// <code>
		/// CombineArray({"First","Washington"}, " ")
		/// Returns: First Washington
		/// </code>
		/// </example>
		[Function( "STR_EXPR_COMBINEARRAY_FUNC_DESC" )]
		[FunctionParameter( "Array" )]
		[FunctionParameter( "Delimiter" )]
		public object CombineArray( IEvaluateContext context, string functionName, object[] args )
		{
			string delimiter = Convert.ToString( _expressionUtils.HandleArrayValue( args[1] ) );
			StringBuilder returnValue = new StringBuilder();

			// Only a real Array is joined. Any other non-null value is converted to a single
			// string, and the delimiter is ignored for it.
			Array sourceArray = args[0] as Array;
			if( sourceArray != null )
			{
				// GetLength(0) walks only the first dimension, and GetValue is called with a
				// single index.
				for( int index = 0; index < sourceArray.GetLength( 0 ); index++ )
				{
					// The delimiter is placed only once something has been written, so leading
					// empty elements add no separator. For example, {"", "a", "b"} joined with "-"
					// gives "a-b", not "-a-b".
					if( returnValue.Length > 0 )
						returnValue.Append( delimiter );

					// Null elements convert to an empty string and add nothing visible.
					returnValue.Append( Convert.ToString( sourceArray.GetValue( index ) ) );
				}
			}
			else
			{
				if( args[0] != null )
					returnValue.Append( Convert.ToString( args[0] ) );
			}

			object resultValue = returnValue.ToString();

			_expressionUtils.TraceFunctionCall( context, functionName, resultValue, args[0], delimiter );
			return resultValue;
		}

		/// <summary>
		/// Formats a value using the same date and number patterns of the Record Explorer.
		/// </summary>
		/// <example>
		/// <code>
		/// Format(DateNow(), 'YYYY-MM-DD' )
		/// Returns: 2008-12-31
		/// </code>
		/// </example>
		/// <example>
		/// <code>
		/// Format(DateNow(), '#' )
		/// Returns: 2008
		/// </code>
		/// </example>
		/// <example>
		/// <code>
		/// Format('123.45', '#' )
		/// Returns: 123
		/// </code>
		/// </example>
		[Function( "STR_EXPR_FORMAT_FUNC_DESC" )]
		[FunctionParameter( "Expression" )]
		[FunctionParameter( "Format" )]
		public object Format( IEvaluateContext context, string functionName, object[] args )
		{
			object value = _expressionUtils.HandleArrayValue( args[0] );
			string format = Convert.ToString( _expressionUtils.HandleArrayValue( args[1] ) );
			// This goes through the private OLE Automation VarFormat wrapper, which throws
			// COMException on a failing HRESULT. FormatEx instead uses .NET format strings and
			// falls back to the original value.
			object returnValue = Format( value, format );

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, value, format );
			return returnValue;
		}

		/// <summary>
		/// Escapes a minimal set of characters (\, *, +, ?, |, {, [, (,), ^, $,., #, and white space)
		/// by replacing them with their escape codes. This instructs the regular expression engine
		/// to interpret these characters literally rather than as metacharacters.
		/// </summary>
		/// <remarks>
		/// Only escapes <paramref name="Value"/> if it is <see cref="string"/> or <see cref="string[]"/> type.
		/// </remarks>
		[Function( "STR_EXPR_ESCAPEREGEX_FUNC_DESC" )]
		[FunctionParameter( "Value" )]
		public object EscapeRegex( IEvaluateContext context, string functionName, object[] args )
		{
			// Null, non-string arrays and non-string scalars are all returned unchanged rather
			// than converted, so the output type follows the input type.
			object returnValue = args[0];
			if( returnValue == null )
			{
				returnValue = null;
			}
			else if( returnValue is System.Array )
			{
				// The "as string[]" cast fails for an object[] even when every element is a
				// string. Such arrays come back unescaped.
				string[] values = returnValue as string[];
				if( values == null )
				{
					// Can't escape non-string type arrays
					returnValue = args[0];
				}
				else
				{
					// Escaping works on a copy, so the caller's array is never modified.
					List<string> valuesList = new List<string>( values );
					for( int i = 0; i < valuesList.Count; i++ )
					{
						string item = valuesList[i];
						// Null and whitespace-only items are left as they are. An item of only
						// spaces is therefore not escaped, even though Regex.Escape would escape
						// white space.
						if( !string.IsNullOrWhiteSpace( item ) )
						{
							valuesList[i] = Regex.Escape( item );
						}
					}

					returnValue = valuesList.ToArray();
				}
			}
			else
			{
				if( returnValue is string )
				{
					returnValue = Regex.Escape( (string)returnValue );
				}
				else
				{
					// Can't escape other value types
					returnValue = args[0];
				}
			}

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, args[0] );
			return returnValue;
		}

		/// <summary>
		/// Formats a value using the same date, number, and text patterns of the Record Explorer.
		/// </summary>
		/// <example>
		/// <code>
		/// Format(StringToDateTimetzOffset('2012-01-05T07:00:00-04:00'), 'M/d/yyyy' ) returns "1/5/2012"</code>
		/// </example>
		[Function( "STR_EXPR_FORMAT_FUNC_DESC" )]
		[FunctionParameter( "Expression" )]
		[FunctionParameter( "Format" )]
		public object FormatEx( IEvaluateContext context, string functionName, object[] args )
		{
			object value = _expressionUtils.HandleArrayValue( args[0] );
			string format = Convert.ToString( _expressionUtils.HandleArrayValue( args[1] ) );
			// A null value returns null before any tracing happens.
			if( value == null )
				return null;

			Type type = value.GetType();

			// The method looks for a public instance ToString(string) overload, such as the one on
			// DateTime, int or decimal, and picks it up by reflection so any such type can be
			// formatted. The string type has no such overload, so text input always takes the
			// parsing fallback below.
			System.Reflection.MethodInfo toStringMethod = type.GetMethod(
				"ToString",
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public,
				null,
				new Type[]
				{
					typeof( string )
				},
				null );

			// The fallback converts text that holds a number so that .NET numeric formats still
			// apply. For example, "123" with format "000000" parses to long 123 and gives
			// "000123", and "12.5" with "0.00" parses to decimal and gives "12.50".
			if( toStringMethod == null )
			{
				long lValue;
				// Long is tried before decimal so that whole numbers keep integer formatting. Both
				// parses use the current culture.
				if( Int64.TryParse( Convert.ToString( value ), out lValue ) == true )
				{
					value = lValue;
					toStringMethod = typeof( long ).GetMethod(
						"ToString",
						System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public,
						null,
						new Type[]
						{
							typeof( string )
						},
						null );
				}
				else
				{
					decimal dValue;
					if( decimal.TryParse( Convert.ToString( value ), out dValue ) == true )
					{
						value = dValue;
						toStringMethod = typeof( decimal ).GetMethod(
							"ToString",
							System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public,
							null,
							new Type[]
						{
							typeof( string )
						},
						null );
					}
				}
			}

			// When neither an overload nor a numeric parse is available, the value is returned
			// unformatted, with a trace message instead of an exception.
			if( toStringMethod == null )
			{
				context.Trace.Write( string.Format( "Type '{0}' does not have a ToString( string ) method and the value '{1}' cannot be converted to an Int64 or Decimal type", type, value ) );
				return value;
			}

			object result = null;

			try
			{
				// Invoke wraps any exception thrown by the format call, such as a FormatException,
				// in a TargetInvocationException. That is the only exception type caught here.
				result = toStringMethod.Invoke( value, new object[]
				{
					format
				} );

				_expressionUtils.TraceFunctionCall( context, functionName, result, value, format );
			}
			catch( System.Reflection.TargetInvocationException targetInvocationException )
			{
				// The inner exception carries the real message. The outer one is used only when no
				// inner exception exists.
				Exception exception = ( targetInvocationException.InnerException != null ) ? targetInvocationException.InnerException : targetInvocationException;
				context.Trace.Write( string.Format( "FormatEx failed: {0}, returning original value: {1}", exception.Message, value ) );

				// When formatting fails, the original value is returned and the function call is
				// not traced, only the failure message.
				result = value;
			}

			return result;
		}

		/// <summary>
		/// Returns zero-based index of where Search_String is found in String.
		/// Returns negative 1 if Search_String not found.
		/// </summary>
		[Function( "STR_EXPR_INSTR_FUNC_DESC" )]
		[FunctionParameter( "String" )]
		[FunctionParameter( "Search_String" )]
		public object InStr( IEvaluateContext context, string functionName, object[] args )
		{
			string value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			string searchForValue = Convert.ToString( _expressionUtils.HandleArrayValue( args[1] ) );
			// IndexOf(string) compares using the current culture. An empty search string returns
			// 0.
			object returnValue = value.IndexOf( searchForValue );

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, value, searchForValue );
			return returnValue;
		}

		/// <summary>
		/// Returns zero-based index of where Search_String is found in String, starting from right going to left.
		/// Returns negative 1 if Search_String is not found.
		/// </summary>
		[Function( "STR_EXPR_INSTRREV_FUNC_DESC" )]
		[FunctionParameter( "String" )]
		[FunctionParameter( "Search_String" )]
		public object InStrRev( IEvaluateContext context, string functionName, object[] args )
		{
			string value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			string searchForValue = Convert.ToString( _expressionUtils.HandleArrayValue( args[1] ) );
			object returnValue = value.LastIndexOf( searchForValue );

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, value, searchForValue );
			return returnValue;
		}

		/// <summary>
		/// Returns Boolean indicating if <paramref name="String"/> matches <paramref name="RegEx_Pattern"/>.
		/// </summary>
		/// <remarks>
		/// Throws <see cref="System.ArgumentException"/> if <paramref name="RegEx_Pattern"/> is invalid.
		/// </remarks>
		[Function( "STR_EXPR_ISMATCH_FUNC_DESC" )]
		[FunctionParameter( "String" )]
		[FunctionParameter( "RegEx_Pattern" )]
		[FunctionParameter( "IgnoreCase" )]
		public object IsMatch( IEvaluateContext context, string functionName, object[] args )
		{
			string Value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			string regexPattern = Convert.ToString( _expressionUtils.HandleArrayValue( args[1] ) );
			bool ignoreCase = _expressionUtils.ConvertToBoolean( context, _expressionUtils.HandleArrayValue( args[2] ) );

			RegexOptions options = RegexOptions.Singleline;
			if( ignoreCase )
				options |= RegexOptions.IgnoreCase;

			Regex regex = new Regex( regexPattern, options );

			// This returns a boxed bool, whereas Match and Matches return text.
			object isMatchResult = regex.IsMatch( Value );

			_expressionUtils.TraceFunctionCall( context, functionName, isMatchResult, Value, regexPattern, ignoreCase );
			return isMatchResult;
		}

		/// <summary>
		/// Makes a value all lower case.
		/// </summary>
		/// <remarks>
		/// Returns Empty string ("") if <paramref name="Value"/> cannot be converted into a string.
		/// </remarks>
		[Function( "STR_EXPR_LCASE_FUNC_DESC" )]
		[FunctionParameter( "Value" )]
		public object LCase( IEvaluateContext context, string functionName, object[] args )
		{
			string value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			// Convert.ToString returns an empty string rather than null for a null argument, so
			// the result here is normally the empty string.
			if( value == null )
				return null;

			object returnValue = value.ToLower();

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, value );
			return returnValue;
		}

		/// <summary>
		/// Returns <paramref name="Length"/> number of left most characters of a string.
		/// </summary>
		/// <remarks>
		/// Returns Empty string ("") if <paramref name="String"/> cannot be converted into a string.
		/// Defaults to 0 if <paramref name="Length"/> cannot be converted into a number.
		/// </remarks>
		[Function( "STR_EXPR_LEFT_FUNC_DESC" )]
		[FunctionParameter( "String" )]
		[FunctionParameter( "Length" )]
		public object Left( IEvaluateContext context, string functionName, object[] args )
		{
			string Value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			int length = 0;

			if( Value == null )
				return null;

			// TryParse leaves length at 0 when the text is not an integer, so an unparsable Length
			// yields an empty string.
			int.TryParse( Convert.ToString( _expressionUtils.HandleArrayValue( args[1] ) ), out length );

			// Clamping keeps Substring in range. A negative Length gives "", and a Length past the
			// end gives the whole string.
			if( length < 0 )
				length = 0;
			else if( length > Value.Length )
				length = Value.Length;

			object returnValue = Value.Substring( 0, length );

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, Value, length );
			return returnValue;
		}

		/// <summary>
		/// Returns the number of characters in a string.
		/// </summary>
		/// <remarks>
		/// Returns 0 if <paramref name="Value"/> cannot be converted into a string.
		/// </remarks>
		[Function( "STR_EXPR_LEN_FUNC_DESC" )]
		[FunctionParameter( "Value" )]
		public object Len( IEvaluateContext context, string functionName, object[] args )
		{
			string value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			// Empty input returns 0 early, without a trace entry.
			if( string.IsNullOrEmpty( value ) )
				return 0;

			object returnValue = value.Length;

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, value );
			return returnValue;
		}

		/// <summary>
		/// Returns a string which has been stripped of leading white space ( ' ', '\t', '\r', '\n' ).
		/// </summary>
		[Function( "STR_EXPR_LTRIM_FUNC_DESC" )]
		[FunctionParameter( "String" )]
		public object LTrim( IEvaluateContext context, string functionName, object[] args )
		{
			string value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			// TrimStart() with no arguments removes all Unicode white space, not only the four
			// characters listed in the summary.
			object returnValue = value.TrimStart();

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, value );
			return returnValue;
		}

		/// <summary>
		/// Searches for first match of <paramref name="RegEx_Pattern"/> on <paramref name="String"/>.
		/// Returns matched value in <paramref name="String"/> otherwise returns Empty string.
		/// </summary>
		/// <remarks>
		/// Throws <see cref="System.ArgumentException"/> if <paramref name="RegEx_Pattern"/> is invalid.
		/// </remarks>
		[Function( "STR_EXPR_MATCH_FUNC_DESC" )]
		[FunctionParameter( "String" )]
		[FunctionParameter( "RegEx_Pattern" )]
		[FunctionParameter( "IgnoreCase" )]
		public object Match( IEvaluateContext context, string functionName, object[] args )
		{
			string Value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			string regexPattern = Convert.ToString( _expressionUtils.HandleArrayValue( args[1] ) );
			bool ignoreCase = _expressionUtils.ConvertToBoolean( context, _expressionUtils.HandleArrayValue( args[2] ) );

			RegexOptions options = RegexOptions.Singleline;
			if( ignoreCase )
				options |= RegexOptions.IgnoreCase;

			Regex regex = new Regex( regexPattern, options );
			Match match = regex.Match( Value );

			// Regex.Match returns Match.Empty when nothing matches. Its Value is "", so no match
			// yields an empty string.
			object matchResult = ( match == null ) ? null : match.Value;

			_expressionUtils.TraceFunctionCall( context, functionName, matchResult, Value, regexPattern, ignoreCase );
			return matchResult;
		}

		/// <summary>
		/// Searches for all matches of pattern <paramref name="RegEx_Pattern"/> on <paramref name="String"/>.
		/// Returns array of matched values.
		/// </summary>
		/// <remarks>
		/// Throws <see cref="System.ArgumentException"/> if <paramref name="RegEx_Pattern"/> is invalid.
		/// </remarks>
		[Function( "STR_EXPR_MATCHES_FUNC_DESC" )]
		[FunctionParameter( "String" )]
		[FunctionParameter( "RegEx_Pattern" )]
		[FunctionParameter( "IgnoreCase" )]
		public object Matches( IEvaluateContext context, string functionName, object[] args )
		{
			string Value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			string regexPattern = Convert.ToString( _expressionUtils.HandleArrayValue( args[1] ) );
			bool ignoreCase = _expressionUtils.ConvertToBoolean( context, _expressionUtils.HandleArrayValue( args[2] ) );

			RegexOptions options = RegexOptions.Singleline;
			if( ignoreCase )
				options |= RegexOptions.IgnoreCase;

			Regex regex = new Regex( regexPattern, options );

			var matches = regex.Matches( Value );
			var directivesList = new List<string>();
			// Only the whole match text is collected for each match. Use Captures to get the group
			// values as well.
			foreach( Match match in matches )
			{
				directivesList.Add( match.Value );
			}

			object matchResults = directivesList.ToArray();

			_expressionUtils.TraceFunctionCall( context, functionName, matchResults, Value, regexPattern, ignoreCase );
			return matchResults;
		}

		/// <summary>
		/// Returns <paramref name="Length"/> characters from <paramref name="String"/> starting at <paramref name="Start"/>.
		/// If <paramref name="Start"/> is greater than <paramref name="String"/> length, an Empty string is returned.
		/// If <paramref name="Start"/> plus <paramref name="Length"/> is greater than <paramref name="String"/> length,
		/// only the remainder of <paramref name="String"/> is returned.
		/// If <paramref name="Start"/> or <paramref name="Length"/> is negative 1, they are treated as zero.
		/// </summary>
		/// <remarks>
		/// Returns Empty string ("") if <paramref name="String"/> cannot be converted into a string.
		/// Defaults to 0 if <paramref name="Length"/> or <paramref name="Start"/> cannot be converted into a number.
		/// </remarks>
		[Function( "STR_EXPR_MID_FUNC_DESC" )]
		[FunctionParameter( "String" )]
		[FunctionParameter( "Start" )]
		[FunctionParameter( "Length" )]
		public object Mid( IEvaluateContext context, string functionName, object[] args )
		{
			string Value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			int start = 0;
			int length = 0;

			if( Value == null )
				return null;

			// When Start or Length fails to parse, TryParse leaves it at 0.
			int.TryParse( Convert.ToString( _expressionUtils.HandleArrayValue( args[1] ) ), out start );
			int.TryParse( Convert.ToString( _expressionUtils.HandleArrayValue( args[2] ) ), out length );

			// Start is one-based in the expression language. Mid("abcdef", 2, 3) becomes index 1
			// and returns "bcd". A Start of 0 or 1 both begin at the first character.
			start -= 1;
			if( start < 0 )
				start = 0;
			else if( start > Value.Length )
				start = Value.Length;

			if( length < 0 )
				length = 0;
			else if( length > ( Value.Length - start ) )
				length = Value.Length - start;

			object returnValue = Value.Substring( start, length );

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, Value, start, length );
			return returnValue;
		}

		/// <summary>
		/// Returns <paramref name="String"/> left padded with <paramref name="Character"/> to make <paramref name="Length"/>.
		/// </summary>
		/// <remarks>
		/// Returns <paramref name="String"/> if there is no <paramref name="Character"/> given.
		/// </remarks>
		[Function( "STR_EXPR_PADLEFT_FUNC_DESC" )]
		[FunctionParameter( "String" )]
		[FunctionParameter( "Length" )]
		[FunctionParameter( "Character" )]
		public object PadLeft( IEvaluateContext context, string functionName, object[] args )
		{
			string Value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			// Convert.ToInt32 throws on text that is not a number, unlike the TryParse used by
			// Left, Mid and Right.
			int totalCharacters = Convert.ToInt32( _expressionUtils.HandleArrayValue( args[1] ) );
			string paddingChar = Convert.ToString( _expressionUtils.HandleArrayValue( args[2] ) );
			object returnValue;

			// Only the first character of Character is used, so "xy" pads with 'x'.
			if( string.IsNullOrEmpty( paddingChar ) )
				returnValue = Value;
			else
				returnValue = Value.PadLeft( totalCharacters, paddingChar[0] );

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, Value, totalCharacters, paddingChar );
			return returnValue;
		}

		/// <summary>
		/// Returns <paramref name="String"/> right padded with <paramref name="Character"/> to make <paramref name="Length"/>.
		/// </summary>
		/// <remarks>
		/// Returns <paramref name="String"/> if there is no <paramref name="Character"/> given.
		/// </remarks>
		[Function( "STR_EXPR_PADRIGHT_FUNC_DESC" )]
		[FunctionParameter( "String" )]
		[FunctionParameter( "Length" )]
		[FunctionParameter( "Character" )]
		public object PadRight( IEvaluateContext context, string functionName, object[] args )
		{
			string Value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			// Convert.ToInt32 throws on text that is not a number, and a negative Length throws
			// from PadRight.
			int totalCharacters = Convert.ToInt32( _expressionUtils.HandleArrayValue( args[1] ) );
			string paddingChar = Convert.ToString( _expressionUtils.HandleArrayValue( args[2] ) );

			object returnValue;
			// Only the first character of Character is used, and an empty or null Character
			// returns the input unchanged.
			if( string.IsNullOrEmpty( paddingChar ) )
				returnValue = Value;
			else
				returnValue = Value.PadRight( totalCharacters, paddingChar[0] );

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, Value, totalCharacters, paddingChar );
			return returnValue;
		}

		/// <summary>
		/// Pads a string on the left with <paramref name="TextToPepend"/>.
		/// </summary>
		/// <remarks>
		/// Returns Empty string ("") if <paramref name="Value"/> cannot be converted into a string.
		/// </remarks>
		/// <example>
		/// <code>
		/// Prepend('12122', '#')
		/// Returns: #12122 </code>
		/// </example>
		[Function( "STR_EXPR_PREPEND_FUNC_DESC" )]
		[FunctionParameter( "Value" )]
		[FunctionParameter( "TextToPepend" )]
		public object Prepend( IEvaluateContext context, string functionName, object[] args )
		{
			return HandleAppendOrPrepend( false, context, functionName, args );
		}

		/// <summary>
		/// Returns String with substrings that match <paramref name="RegEx_Pattern"/> replaced with <paramref name="Replace_String"/>.
		/// </summary>
		/// <remarks>
		/// Throws <see cref="System.ArgumentException"/> if <paramref name="RegEx_Pattern"/> is invalid.
		/// </remarks>
		[Function( "STR_EXPR_REPLACE_FUNC_DESC" )]
		[FunctionParameter( "String" )]
		[FunctionParameter( "RegEx_Pattern" )]
		[FunctionParameter( "Replace_String" )]
		[FunctionParameter( "IgnoreCase" )]
		public object Replace( IEvaluateContext context, string functionName, object[] args )
		{
			string Value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			string regexPattern = Convert.ToString( _expressionUtils.HandleArrayValue( args[1] ) );
			string replaceValue = Convert.ToString( _expressionUtils.HandleArrayValue( args[2] ) );
			bool ignoreCase = _expressionUtils.ConvertToBoolean( context, _expressionUtils.HandleArrayValue( args[3] ) );

			RegexOptions options = RegexOptions.Singleline;
			if( ignoreCase )
				options |= RegexOptions.IgnoreCase;

			Regex regex = new Regex( regexPattern, options );
			// Replace_String follows .NET substitution syntax, so "$1" refers to a group and "$$"
			// is needed for a literal dollar sign.
			object resultValue = regex.Replace( Value, replaceValue );

			_expressionUtils.TraceFunctionCall( context, functionName, resultValue, Value, regexPattern, replaceValue, ignoreCase );
			return resultValue;
		}

		/// <summary>
		/// Returns <paramref name="Length"/> number of right most characters of a string.
		/// </summary>
		/// <remarks>
		/// Returns Empty string ("") if <paramref name="String"/> cannot be converted into a string.
		/// Defaults to 0 if <paramref name="Length"/> cannot be converted into a number.
		/// </remarks>
		[Function( "STR_EXPR_RIGHT_FUNC_DESC" )]
		[FunctionParameter( "String" )]
		[FunctionParameter( "Length" )]
		public object Right( IEvaluateContext context, string functionName, object[] args )
		{
			string Value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			int length = 0;

			if( Value == null )
				return null;

			// An unparsable Length defaults to 0, and clamping below keeps the start index at or
			// above 0.
			int.TryParse( Convert.ToString( _expressionUtils.HandleArrayValue( args[1] ) ), out length );

			if( length < 0 )
				length = 0;
			else if( length > Value.Length )
				length = Value.Length;

			// The start index is counted from the end of the string. Right("abcdef", 2) is
			// Substring(4, 2), which gives "ef".
			object returnValue = Value.Substring( Value.Length - length, length );

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, Value, length );
			return returnValue;
		}

		/// <summary>
		/// Returns a string which has been stripped of trailing white space ( ' ', '\t', '\r', '\n' ).
		/// </summary>
		[Function( "STR_EXPR_RTRIM_FUNC_DESC" )]
		[FunctionParameter( "String" )]
		public object RTrim( IEvaluateContext context, string functionName, object[] args )
		{
			string value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			// TrimEnd() with no arguments removes all Unicode white space from the end.
			object returnValue = value.TrimEnd();

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, value );
			return returnValue;
		}

		/// <summary>
		/// Splits the string on delimiter and returns the values as a list.
		/// </summary>
		[Function( "STR_EXPR_SPLIT_FUNC_DESC" )]
		[FunctionParameter( "String" )]
		[FunctionParameter( "Delimiter" )]
		public object Split( IEvaluateContext context, string functionName, object[] args )
		{
			string value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			string delimiter = Convert.ToString( _expressionUtils.HandleArrayValue( args[1] ) );
			// StringSplitOptions.None keeps empty entries, so "a,,b" split on "," gives "a", "",
			// "b". A delimiter that is not found returns a one-element array holding the whole
			// string.
			object returnValue = value.Split( new string[] { delimiter }, StringSplitOptions.None );

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, value, delimiter );
			return returnValue;
		}

		/// <summary>
		/// Returns a string consisting of the given <paramref name="Character"/> a number of <paramref name="Count"/> times.
		/// </summary>
		/// <remarks>
		/// Returns an empty string ("") if the <paramref name="Character"/> is empty string ("").
		/// </remarks>
		/// <example>
		/// <code>
		/// String ( 5, "#" )
		/// Returns #####
		/// </code>
		/// </example>
		[Function( "STR_EXPR_STRING_FUNC_DESC" )]
		[FunctionParameter( "Count" )]
		[FunctionParameter( "Character" )]
		public object String( IEvaluateContext context, string functionName, object[] args )
		{
			// Convert.ToInt32 throws on text that is not a number. A negative Count throws
			// ArgumentOutOfRangeException from the string constructor.
			int count = Convert.ToInt32( _expressionUtils.HandleArrayValue( args[0] ) );
			string character = Convert.ToString( _expressionUtils.HandleArrayValue( args[1] ) );

			object returnValue;
			// Only the first character of Character is repeated, so String(3, "ab") gives "aaa".
			if( string.IsNullOrEmpty( character ) )
				returnValue = string.Empty;
			else
				returnValue = new string( character[0], count );

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, count, character );
			return returnValue;
		}

		/// <summary>
		/// Returns a string which has been stripped of leading and trailing spaces.
		/// </summary>
		[Function( "STR_EXPR_TRIM_FUNC_DESC" )]
		[FunctionParameter( "String" )]
		public object Trim( IEvaluateContext context, string functionName, object[] args )
		{
			string value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			// Trim() removes all Unicode white space from both ends, not only space characters.
			object returnValue = value.Trim();

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, value );
			return returnValue;
		}

		/// <summary>
		/// Makes a value all upper case.
		/// </summary>
		/// <remarks>
		/// Returns Empty string ("") if <paramref name="Value"/> cannot be converted into a string.
		/// </remarks>
		[Function( "STR_EXPR_UCASE_FUNC_DESC" )]
		[FunctionParameter( "Value" )]
		public object UCase( IEvaluateContext context, string functionName, object[] args )
		{
			string value = Convert.ToString( _expressionUtils.HandleArrayValue( args[0] ) );
			if( value == null )
				return null;

			object returnValue = value.ToUpper();

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, value );
			return returnValue;
		}

		/// <summary>
		/// Modifies the string, ensuring that the first letter of ALL words are capitalized and all following letters are lower case.
		/// </summary>
		[Function( "STR_EXPR_CAPITALIZEWORDS_FUNC_DESC" )]
		[FunctionParameter( "Value" )]
		public object CapitalizeWords( IEvaluateContext context, string functionName, object[] args )
		{
			return HandleCapitalize( context, functionName, args, val =>
			{
				// The capturing group keeps the white-space runs in the split result, so rejoining
				// preserves the original spacing. For example, "hELLO  wORLD" splits into "hELLO",
				// "  ", "wORLD" and rejoins as "Hello  World". The 30-second timeout bounds the
				// split.
				var values = Regex.Split( val, @"([\s]+)", RegexOptions.None, TimeSpan.FromSeconds( 30 ) );

				var returnValue = new StringBuilder( val.Length );
				foreach( var text in values )
				{
					// White-space pieces contain no word character and come back unchanged from
					// FormatTextCapitalize.
					returnValue.Append( FormatTextCapitalize( text ) );
				}

				return returnValue.ToString();
			} );
		}

		/// <summary>
		/// Modifies the string, ensuring that the first letter is capitalized and all following letters are lower case.
		/// </summary>
		/// <remarks>
		/// If <paramref name="Value"/> is string[] type, capitalize will format each value in the array.
		/// </remarks>
		[Function( "STR_EXPR_CAPITALIZE_FUNC_DESC" )]
		[FunctionParameter( "Value" )]
		public object Capitalize( IEvaluateContext context, string functionName, object[] args )
		{
			// For an array, each string element is capitalized as a whole, as one word.
			return HandleCapitalize( context, functionName, args, o => FormatTextCapitalize( o ) );
		}

		#endregion // Functions

		#region Explicit Interface Implementations

		object IStringFunctions.Append( IEvaluateContext context, object[] args )
		{
			return Append( context, nameof( Append ), args );
		}

		object IStringFunctions.Capitalize( IEvaluateContext context, object[] args )
		{
			return Capitalize( context, nameof( Capitalize ), args );
		}

		object IStringFunctions.CapitalizeWords( IEvaluateContext context, object[] args )
		{
			return CapitalizeWords( context, nameof( CapitalizeWords ), args );
		}

		object IStringFunctions.Captures( IEvaluateContext context, object[] args )
		{
			return Captures( context, nameof( Captures ), args );
		}

		object IStringFunctions.CombineArray( IEvaluateContext context, object[] args )
		{
			return CombineArray( context, nameof( CombineArray ), args );
		}

		object IStringFunctions.EscapeRegex( IEvaluateContext context, object[] args )
		{
			return EscapeRegex( context, nameof( EscapeRegex ), args );
		}

		object IStringFunctions.Format( IEvaluateContext context, object[] args )
		{
			return Format( context, nameof( Format ), args );
		}

		object IStringFunctions.FormatEx( IEvaluateContext context, object[] args )
		{
			return FormatEx( context, nameof( FormatEx ), args );
		}

		object IStringFunctions.InStr( IEvaluateContext context, object[] args )
		{
			return InStr( context, nameof( InStr ), args );
		}

		object IStringFunctions.InStrRev( IEvaluateContext context, object[] args )
		{
			return InStrRev( context, nameof( InStrRev ), args );
		}

		object IStringFunctions.IsMatch( IEvaluateContext context, object[] args )
		{
			return IsMatch( context, nameof( IsMatch ), args );
		}

		object IStringFunctions.LCase( IEvaluateContext context, object[] args )
		{
			return LCase( context, nameof( LCase ), args );
		}

		object IStringFunctions.Left( IEvaluateContext context, object[] args )
		{
			return Left( context, nameof( Left ), args );
		}

		object IStringFunctions.Len( IEvaluateContext context, object[] args )
		{
			return Len( context, nameof( Len ), args );
		}

		object IStringFunctions.LTrim( IEvaluateContext context, object[] args )
		{
			return LTrim( context, nameof( LTrim ), args );
		}

		object IStringFunctions.Match( IEvaluateContext context, object[] args )
		{
			return Match( context, nameof( Match ), args );
		}

		object IStringFunctions.Matches( IEvaluateContext context, object[] args )
		{
			return Matches( context, nameof( Matches ), args );
		}

		object IStringFunctions.Mid( IEvaluateContext context, object[] args )
		{
			return Mid( context, nameof( Mid ), args );
		}

		object IStringFunctions.PadLeft( IEvaluateContext context, object[] args )
		{
			return PadLeft( context, nameof( PadLeft ), args );
		}

		object IStringFunctions.PadRight( IEvaluateContext context, object[] args )
		{
			return PadRight( context, nameof( PadRight ), args );
		}

		object IStringFunctions.Prepend( IEvaluateContext context, object[] args )
		{
			return Prepend( context, nameof( Prepend ), args );
		}

		object IStringFunctions.Replace( IEvaluateContext context, object[] args )
		{
			return Replace( context, nameof( Replace ), args );
		}

		object IStringFunctions.Right( IEvaluateContext context, object[] args )
		{
			return Right( context, nameof( Right ), args );
		}

		object IStringFunctions.RTrim( IEvaluateContext context, object[] args )
		{
			return RTrim( context, nameof( RTrim ), args );
		}

		object IStringFunctions.Split( IEvaluateContext context, object[] args )
		{
			return Split( context, nameof( Split ), args );
		}

		object IStringFunctions.String( IEvaluateContext context, object[] args )
		{
			// The name passed here is a literal, where the other members use nameof. It is the
			// name that appears in traces.
			return String( context, "String", args );
		}

		object IStringFunctions.Trim( IEvaluateContext context, object[] args )
		{
			return Trim( context, nameof( Trim ), args );
		}

		object IStringFunctions.UCase( IEvaluateContext context, object[] args )
		{
			return UCase( context, nameof( UCase ), args );
		}

		#endregion // Explicit Interface Implementations

		#region Private Methods

		/// <summary>
		/// Formats an object to a string using the OLE Automation VarFormat formatting rules.
		/// </summary>
		private string Format( object value, string format )
		{
			string result;

			// Zero is passed for the first-day, first-week and flags arguments. Any non-zero
			// HRESULT becomes a COMException carrying that code.
			int hr = VarFormat( ref value, format, 0, 0, 0, out result );
			if( hr != 0 )
				throw new COMException( "VarFormat failed", hr );

			return result;
		}

		/// <summary>
		/// Handles appending or prepending a string.
		/// If <paramref name="append"/> is true, appends a string, otherwise, prepends a string.
		/// </summary>
		private object HandleAppendOrPrepend( bool append, IEvaluateContext context, string functionName, object[] args )
		{
			object returnValue;
			object value = args[0];
			// The appended text is read straight from args[1], without HandleArrayValue, so an
			// array argument here is converted with Convert.ToString.
			string textValue = Convert.ToString( args[1] );

			if( value == null )
			{
				// A null value yields just the text, so Append(null, ".docx") returns ".docx".
				returnValue = textValue;
			}
			else
			{
				Array values = value as Array;
				if( values == null )
				{
					if( append )
						returnValue = Convert.ToString( value ) + textValue;
					else
						returnValue = textValue + Convert.ToString( value );
				}
				else
				{
					// Arrays are mapped element by element into a new string array. Null elements
					// become "" plus the text.
					var list = new List<string>();
					for( int index = 0; index < values.Length; index++ )
					{
						var textPart = Convert.ToString( values.GetValue( index ) );
						if( append )
							list.Add( textPart + textValue );
						else
							list.Add( textValue + textPart );
					}

					returnValue = list.ToArray();
				}
			}

			// Only the original value is traced, not the appended text.
			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, value );
			return returnValue;
		}

		/// <summary>
		/// Handles capitalization of string values or array of string values.
		/// Uses <paramref name="fnCapitalize"/> delegate to capitalize <see cref="string"/> types.
		/// </summary>
		private object HandleCapitalize( IEvaluateContext context, string functionName, object[] args, Func<string, string> fnCapitalize )
		{
			object returnValue = args[0];
			if( returnValue == null )
			{
				returnValue = null;
			}
			else if( returnValue is System.Array )
			{
				// Only a true string[] is capitalized. Other arrays, including an object[] that
				// holds strings, come back unchanged.
				string[] values = returnValue as string[];
				if( values == null )
				{
					// Can't capitalize non-string type arrays
					returnValue = args[0];
				}
				else
				{
					// Work is done on a copy, so the caller's array is not modified. Null and
					// whitespace-only items are kept as they are.
					List<string> valuesList = new List<string>( values );
					for( int i = 0; i < valuesList.Count; i++ )
					{
						string item = valuesList[i];
						if( !string.IsNullOrWhiteSpace( item ) )
						{
							valuesList[i] = fnCapitalize( item );
						}
					}

					returnValue = valuesList.ToArray();
				}
			}
			else
			{
				if( returnValue is string )
				{
					returnValue = fnCapitalize( (string)returnValue );
				}
				else
				{
					// Can't capitalize other value types
					returnValue = args[0];
				}
			}

			_expressionUtils.TraceFunctionCall( context, functionName, returnValue, args[0] );
			return returnValue;
		}

		/// <summary>
		/// Formats text <paramref name="text"/> such that the first letter of the word is capitalized, and the other letters lower case.
		/// </summary>
		private string FormatTextCapitalize( string text )
		{
			// The first word character may not be at index 0. "(abc" becomes "(Abc", and
			// everything before that character is kept as it is.
			var match = Regex.Match( text, @"\w", RegexOptions.None, TimeSpan.FromSeconds( 30 ) );
			if( !match.Success )
			{
				// word does not contain valid text. space, new-line, special symbol, etc. This will return the original text passed in.
				return text;
			}

			// Format first character to upper-case
			var firstCharFormatted = text[match.Index].ToString();
			// ToUpper and ToLower use the current culture.
			firstCharFormatted = firstCharFormatted.ToUpper();

			// Format remainder of string to lower-case
			var remainderFormatted = text.Substring( match.Index + 1 );
			// Everything after the first word character is lowercased, including letters after
			// punctuation. For example, "o'NEIL" becomes "O'neil".
			remainderFormatted = remainderFormatted.ToLower();

			return text.Substring( 0, match.Index ) + firstCharFormatted + remainderFormatted;
		}

		#endregion // Private Methods
	}
}
