/*
 * Produces yacc grammar input text from a template fetched through TemplateManager, replacing four
 * placeholder markers with text generated from a language definition. The constructor maps each
 * marker to its generator method and compiles one alternation regex of all markers, so Generate
 * needs a single pass in which every match calls its mapped generator. The generated pieces are a
 * wrapped list of token names, one pass-through rule per constant and per variable, and one rule
 * per function for each parameter count, whose action calls _parserCallback.InvokeFunction with
 * the function's token name and argument values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Meldanix.Expressions.Core
{
	internal class YaccInputFileBuilder
	{
		private static readonly string INPUTFILE_INSERT_TOKENS			= "##INSERT_TOKENS_HERE##";
		private static readonly string INPUTFILE_INSERT_CONSTANTS		= "##INSERT_CONSTANTS_HERE##";
		private static readonly string INPUTFILE_INSERT_VARIABLES		= "##INSERT_VARIABLES_HERE##";
		private static readonly string INPUTFILE_INSERT_FUNC_TEXT		= "##INSERT_FUNCTIONS_HERE##";

		private readonly Regex _replaceRegex;
		private readonly IExpressionUtilsInternal _expressionUtils;
		/// <summary>
		/// Keys double as the regex pattern, so an entry added here is both matched in the template
		/// and replaced.
		/// </summary>
		private readonly Dictionary<string, Func<IReadOnlyLanguageDefinition, string>> _const2Func = new Dictionary<string, Func<IReadOnlyLanguageDefinition, string>>( );

		public YaccInputFileBuilder( IExpressionUtilsInternal expressionUtils )
		{
			Guard.VerifyArgumentNotNull( expressionUtils, nameof( expressionUtils ) );

			_expressionUtils = expressionUtils;

			_const2Func.Add( INPUTFILE_INSERT_TOKENS, CreateYaccInputFileTokens );
			_const2Func.Add( INPUTFILE_INSERT_CONSTANTS, CreateYaccInputFileConstantRules );
			_const2Func.Add( INPUTFILE_INSERT_VARIABLES, CreateYaccInputFileVariableRules );
			_const2Func.Add( INPUTFILE_INSERT_FUNC_TEXT, CreateYaccInputFileFunctionRules );

			StringBuilder sb = new StringBuilder( );
			// Keys are joined as "A|B|C|D"; they contain only '#', letters and underscores, so
			// they work as regex text without escaping.
			foreach( string key in _const2Func.Keys )
			{
				if( sb.Length > 0 )
					sb.Append( "|" );
				sb.Append( key );
			}
			// A match that runs past ten seconds throws RegexMatchTimeoutException instead of
			// blocking Generate.
			_replaceRegex = new Regex( sb.ToString( ), RegexOptions.Compiled, TimeSpan.FromSeconds( 10 ) );
		}

		public string Generate( IReadOnlyLanguageDefinition languageDef )
		{
			string inputFile = TemplateManager.GetYaccInputFile( );

			// The generator runs once per occurrence, so a marker repeated in the template
			// regenerates its text each time; since the pattern is built from the dictionary keys,
			// every match finds a mapping and the fallback keeps the text as is.
			inputFile = _replaceRegex.Replace( inputFile, ( o ) =>
				{
					if( _const2Func.TryGetValue( o.Value, out Func<IReadOnlyLanguageDefinition, string> func ) )
						return func( languageDef );

					return o.Value;
				} );

			return inputFile;
		}

		private static string CreateYaccInputFileTokens( IReadOnlyLanguageDefinition languageDef )
		{
			// Names come in the order constants, variables, functions; duplicates are kept as they
			// are.
			string[] tokenNames = languageDef.Constants.Select( o => o.TokenName )
				.Concat( languageDef.Variables.Select( o => o.TokenName ) )
				.Concat( languageDef.Functions.Select( o => o.TokenName ) )
				.ToArray( );

			StringBuilder sb = new StringBuilder( );
			sb.Append( "\t\t" );

			for( int i = 0; i < tokenNames.Length; i++ )
			{
				string tokenName = tokenNames[ i ];

				// A new line, indented by two tabs, starts before every fifth name, so 12 names
				// give lines of 5, 5 and 2, each name followed by a space; an empty definition
				// yields just the two tabs.
				if( ( i != 0 ) && ( ( i % 5 ) == 0 ) )
				{
					sb.AppendLine( );
					sb.Append( "\t\t" );
				}

				sb.Append( tokenName );
				sb.Append( " " );
			}

			return sb.ToString( );
		}

		private static string CreateYaccInputFileConstantRules( IReadOnlyLanguageDefinition langugeDef )
		{
			StringBuilder sb = new StringBuilder( );

			foreach( ILanguageConstant langConst in langugeDef.Constants )
			{
				// Each constant gives a comment with its name, then a rule whose action passes the
				// token's value through as the expression, then a blank line.
				sb.AppendLine( "// " + langConst.Name );
				sb.Append( "expr : " + langConst.TokenName );
				sb.Append( "\t\t{ $$ = $1; };" );
				sb.AppendLine( );
				sb.AppendLine( );
			}

			return sb.ToString( );
		}

		private static string CreateYaccInputFileVariableRules( IReadOnlyLanguageDefinition langugeDef )
		{
			StringBuilder sb = new StringBuilder( );

			foreach( ILanguageVariable langVar in langugeDef.Variables )
			{
				// Same shape as the constant rules, but the comment line shows the variable's
				// regex instead of its name.
				sb.AppendLine( "// " + langVar.Regex );
				sb.Append( "expr : " + langVar.TokenName );
				sb.Append( "\t\t{ $$ = $1; };" );
				sb.AppendLine( );
				sb.AppendLine( );
			}

			return sb.ToString( );
		}

		private string CreateYaccInputFileFunctionRules( IReadOnlyLanguageDefinition langugeDef )
		{
			StringBuilder sb = new StringBuilder( );

			foreach( ILanguageFunction function in langugeDef.Functions )
			{
				// One rule is emitted per parameter count, and Parameters is indexed up to count
				// minus one, so no count may exceed the number of declared parameters.
				foreach( int parameterCount in _expressionUtils.GetParmeterCounts( function ) )
				{

					StringBuilder functionText = new StringBuilder( );

					// For function f with parameter a, optional b and count 2 this writes "//
					// object f( a; [b] )".
					functionText.Append( "// object " + function.Name + "(" );
					for( int i = 0; i < parameterCount; i++ )
					{
						ILanguageFunctionParameter parameter = function.Parameters[ i ];

						if( parameter.IsOptional )
						{
							functionText.Append( " [" + parameter.Name + "]" );
						}
						else
						{
							functionText.Append( " " + parameter.Name );
						}

						if( ( i + 1 ) != parameterCount )
							functionText.Append( ";" );
					}
					functionText.Append( " )" );

					sb.AppendLine( functionText.ToString( ) );

					functionText = new StringBuilder( );
					// Argument expressions are separated by SEMI_COLON and the rule ends with
					// CLOSE_BRACKET; with count 0 it is just the function token then
					// CLOSE_BRACKET.
					functionText.Append( "expr : " + function.TokenName );
					for( int i = 0; i < parameterCount; i++ )
					{
						functionText.Append( " expr" );
						if( ( i + 1 ) != parameterCount )
							functionText.Append( " SEMI_COLON" );
					}
					functionText.Append( " CLOSE_BRACKET" );
					functionText.Append( "\t\t" );
					functionText.Append( "{ $$ = " );
					functionText.Append( "_parserCallback.InvokeFunction( " + "\"" + function.TokenName + "\"" );
					for( int i=0; i<parameterCount; i++ )
					{
						// $1 is the function token and each SEMI_COLON sits between arguments, so
						// argument values are at $2, $4, $6; count 3 gives InvokeFunction( "F",
						// $2, $4, $6 ).
						functionText.AppendFormat(  ", ${0}", 2 + (i*2) );
					}
					functionText.Append(" ); };" );
					functionText.AppendLine( );

					// The rule text already ends with a newline, so AppendLine leaves a blank line
					// between rules.
					sb.AppendLine( functionText.ToString( ) );
				}
			}
			return sb.ToString( );
		}
	}
}
