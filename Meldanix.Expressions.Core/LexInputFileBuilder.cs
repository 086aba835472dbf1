/*
 * Produces lexer input text from a template by replacing three placeholders with rules built from
 * a language definition's constants, variables and functions. Each rule is a pattern followed by
 * two tabs and an action that asks _parserCallback to create a token named by the item's
 * TokenName. The placeholder-to-generator map and the matching regex are built once in the
 * constructor, and Generate then fills the template in a single replacement pass.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Meldanix.Expressions.Core
{
    //****************************************************************************
    internal class LexInputFileBuilder
    {
        /// <summary>
        /// These placeholder strings must appear exactly as written in the template returned by
        /// TemplateManager.GetLexInputFile.
        /// </summary>
        private static readonly string INPUTFILE_INSERT_CONSTANTS = "##INSERT_CONSTANTS_HERE##";
        private static readonly string INPUTFILE_INSERT_VARIABLES = "##INSERT_VARIABLES_HERE##";
        private static readonly string INPUTFILE_INSERT_FUNC_TEXT = "##INSERT_FUNCTIONS_HERE##";

        private readonly IExpressionUtilsInternal _expressionUtils;
        private readonly Regex _replaceRegex;
        private readonly Dictionary<string, Func<IReadOnlyLanguageDefinition, string>> _const2Func = new Dictionary<string, Func<IReadOnlyLanguageDefinition, string>>();

        public LexInputFileBuilder( IExpressionUtilsInternal expressionUtils )
        {
            Guard.VerifyArgumentNotNull( expressionUtils, nameof(expressionUtils) );
            _expressionUtils = expressionUtils;

            _const2Func.Add( INPUTFILE_INSERT_CONSTANTS, CreateLexInputFileConstants );
            _const2Func.Add( INPUTFILE_INSERT_VARIABLES, CreateLexInputFileVariables );
            _const2Func.Add( INPUTFILE_INSERT_FUNC_TEXT, CreateLexInputFileFunctions );

            var sb = new StringBuilder();
            foreach( var const2Func in _const2Func.Keys )
            {
                if( sb.Length > 0 ) sb.Append( "|" );
                sb.Append( const2Func );
            }
            // The keys are joined into one alternation so that a single pass replaces every
            // placeholder. Matching is limited by a ten-second timeout, after which Regex throws
            // RegexMatchTimeoutException.
            _replaceRegex = new Regex( sb.ToString(), RegexOptions.Compiled, TimeSpan.FromSeconds( 10 ) );
        }
        public string Generate( IReadOnlyLanguageDefinition languageDef )
        {
            var result = TemplateManager.GetLexInputFile();
            result = _replaceRegex.Replace( result, o =>
            {
                // Every match is one of the map's keys, so the lookup succeeds. Returning the
                // matched text unchanged only covers a failed lookup.
                if( _const2Func.TryGetValue( o.Value, out var func ) ) return func.Invoke( languageDef );
                return o.Value;
            } );
            return result;
        }
        //*******************************************
        private string CreateLexInputFileConstants( IReadOnlyLanguageDefinition langugeDef )
        {
            StringBuilder sb = new StringBuilder();

            foreach( var constant in langugeDef.Constants )
            {
                // Constant names are escaped so that characters such as '.' match literally. A
                // comment line showing the raw and escaped name comes before each rule.
                var escapedName = _expressionUtils.EscapeRegex( constant.Name );

                sb.AppendLine( @"// " + constant.Name + @" (" + escapedName + @")" );
                sb.Append( escapedName );
                sb.Append( @"		{ return _parserCallback.CreateConstantToken( """ );
                sb.Append( constant.TokenName );
                sb.Append( @"""" + @", CreateLexerTokenInfo(), out _lexerToken ); }" );
                sb.AppendLine();
                sb.AppendLine();
            }
            return sb.ToString();
        }   
        //*******************************************
        private string CreateLexInputFileVariables( IReadOnlyLanguageDefinition langugeDef )
        {
            StringBuilder sb = new StringBuilder();

            foreach( var variable in langugeDef.Variables )
            {
                // Variable Regex text is inserted unescaped, because it is already a pattern.
                sb.AppendLine( @"// " + variable.Regex );
                sb.Append( variable.Regex);
                sb.Append( @"		{ return _parserCallback.CreateVariableToken( """ );
                sb.Append( variable.TokenName );
                sb.Append( @"""" + @", CreateLexerTokenInfo(), out _lexerToken ); }" );
                sb.AppendLine();
                sb.AppendLine();
            }
            return sb.ToString();
        }
        //*******************************************
        private string CreateLexInputFileFunctions( IReadOnlyLanguageDefinition langugeDef )
        {
            StringBuilder sb = new StringBuilder();

            foreach( var func in langugeDef.Functions )
            {
                // Function names are escaped the same way as constants.
                string funcEscaped = _expressionUtils.EscapeRegex( func.Name );

                sb.AppendLine( @"// " + func + @"  (" + funcEscaped + @")");
                // The function pattern also takes optional whitespace and the opening parenthesis.
                // For a function named Max, "Max (" is therefore read as one token.
                sb.Append( funcEscaped + @"[ \t\r\n]*\(" );
                sb.Append( @"		{ return _parserCallback.CreateFunctionToken( """ );
                sb.Append( func.TokenName );
                sb.Append( @"""" + @", CreateLexerTokenInfo(), out _lexerToken ); }" );
                sb.AppendLine();
                sb.AppendLine();
            }

            return sb.ToString();
        }
    }
}
