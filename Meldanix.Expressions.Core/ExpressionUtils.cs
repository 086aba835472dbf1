/*
 * Shared helpers for the expression engine: escaping and sanitizing names for the generated lexer
 * input, registering attribute-marked methods as language functions, flattening and formatting
 * values, and writing function-call trace lines. Both regexes are compiled once in the constructor
 * and reused on every call, and ExpressionsStartup registers one instance under both interfaces.
 * The formatting methods build on each other: TraceFunctionCallWithMessage formats each argument
 * and the result through ConvertObjectValueToStringWithDataType, which relies on
 * ConvertObjectValueToString.
 */
using System;
using Meldanix.Expressions.Attributes;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Meldanix.Localization;

namespace Meldanix.Expressions.Core
{
    //****************************************************************************
    internal class ExpressionUtils : IExpressionUtilsInternal, IExpressionUtils
    {
        private readonly Regex _escapeRegex;
        private readonly Regex _sanitizeForLexTokenRegex;

        /// <summary>
        /// Characters that EscapeRegex prefixes with a backslash; each one becomes one alternative
        /// of _escapeRegex.
        /// </summary>
        private readonly char[] _regexCharacters = new[] {'\\', '.', '*', '"', '^', '[', ']', '(', ')', '+', '%'};
        /// <summary>
        /// Characters that SanitizeForLexToken turns into underscores. Both lists must stay
        /// non-empty, because the constructor trims the first separator off the pattern it builds.
        /// </summary>
        private readonly char[] _sanitizeForLexTokenCharacters = new char[] {' ', '(', ')', '-', '/', ':', '%', '[', ']', '+', '\\', '*', '.', '|', '&', '#'};

        //*******************************************
        public ExpressionUtils()
        {
            // Each character is passed through Regex.Escape and prefixed with '|', giving
            // alternatives such as \. and \*. Substring then drops the leading '|' left by the
            // first append.
            var sb = new StringBuilder();
            foreach( var ch in _regexCharacters )
            {
                sb.Append( "|" + Regex.Escape( ch.ToString() ) );
            }
            var regex = sb.ToString().Substring( 1, sb.Length - 1 );
            
            _escapeRegex = new Regex( regex, RegexOptions.Compiled );

            sb = new StringBuilder();
            foreach( var ch in _sanitizeForLexTokenCharacters )
            {
                sb.Append( "|" + Regex.Escape( ch.ToString() ) );
            }
            regex = sb.ToString().Substring( 1, sb.Length - 1 );

            _sanitizeForLexTokenRegex = new Regex( regex, RegexOptions.Compiled );
        }
        //*******************************************
        string IExpressionUtilsInternal.EscapeRegex( string value )
        {
            // Each match gets a backslash in front, so "a.b*" becomes "a\.b\*".
            // LexInputFileBuilder uses the result as a literal pattern.
            Guard.VerifyArgumentNotNull( value, nameof( value ) );
            return _escapeRegex.Replace( value, m => @"\" + m.Value );
        }
        //*******************************************
        string IExpressionUtilsInternal.SanitizeForLexToken( string regex )
        {
            // Whitespace-only input is rejected. Every listed character, space included, becomes
            // '_', so "Sum(x)" gives "Sum_x_".
            Guard.StringIsNotNullOrWhitespace( regex, nameof( regex ) );
            return _sanitizeForLexTokenRegex.Replace( regex, m => @"_" );
        }
        //*******************************************
        IEnumerable<int> IExpressionUtilsInternal.GetParmeterCounts( ILanguageFunction func )
        {
            // Yields every argument count a call may use: the required count plus anywhere from
            // none to all of the optional parameters. With 2 required and 2 optional parameters it
            // yields 2, 3 and 4; with no optional parameters it yields only the total. Because
            // this is an iterator, func.Parameters is read only when the result is enumerated.
            var optionalParameterCount = func.Parameters.Count( o => o.IsOptional );
            if( optionalParameterCount == 0 )
            {
                yield return func.Parameters.Length;
            }
            else
            {
                var nonOptionalParameterCount = func.Parameters.Length - optionalParameterCount;
                for( int index = 0; index <= optionalParameterCount; index++ )
                {
                    yield return nonOptionalParameterCount + index;
                }
            }
        }

        //*******************************************
        public void AddFunctions( ILanguageDefinition langDef, object functionImplementer )
        {
            // Each public instance method with FunctionAttribute is registered; methods without it
            // are skipped. Required parameters are always listed before optional ones, whatever
            // order the attributes are written in, which matches the counting in
            // GetParmeterCounts.
            Guard.VerifyArgumentNotNull( langDef, nameof( langDef ) );
            Guard.VerifyArgumentNotNull( functionImplementer, nameof( functionImplementer ) );

            Type type = functionImplementer.GetType();
            ILanguageDefinitionProvider langDefProvider = new LanguageDefinitionProvider( this );

            foreach( var method in type.GetMethods( BindingFlags.Public | BindingFlags.Instance ) )
            {
                var attrib = method.GetCustomAttribute<FunctionAttribute>();
                if( attrib == null )
                {
                    continue;
                }

                List<ILanguageFunctionParameter> parameters = new List<ILanguageFunctionParameter>();
                foreach( FunctionParameterAttribute at in method.GetCustomAttributes<FunctionParameterAttribute>() )
                {
                    parameters.Add( langDefProvider.CreateLanguageFunctionParameter( at.Name, false ) );
                }
                foreach( FunctionOptionalParameterAttribute at in method.GetCustomAttributes<FunctionOptionalParameterAttribute>() )
                {
                    parameters.Add( langDefProvider.CreateLanguageFunctionParameter( at.Name, true ) );
                }

                // Convert the function to a CallLanguageFunctionDelegate bound to this functionImplementer
                var functionProxy = (CallLanguageFunctionDelegate)Delegate.CreateDelegate( typeof(CallLanguageFunctionDelegate), functionImplementer, method );
                // The delegate is bound before this call, so a method whose signature does not fit
                // CallLanguageFunctionDelegate makes CreateDelegate throw before anything is added
                // for it. The method name becomes the function name.
                langDef.AddFunction( method.Name, parameters, attrib.Description, functionProxy );
            }        
        }
        //*******************************************
        public object ConvertToNonArray( object value )
        {
            // Non-arrays come back unchanged and an array gives its first element, so new[] { 5, 6
            // } gives 5. Null and empty arrays give null. HandleArrayValue simply delegates here.
            if( value != null )
            {
                Type type = value.GetType();
                if( !type.IsArray )
                {
                    return value;
                }

                Array array = (Array)value;
                if( array.Length > 0 )
                {
                    return array.GetValue( 0 );
                }
            }
            return null;
        }
        //*******************************************
        public bool ConvertToBoolean( IEvaluateContext context, object value )
        {
            // Any exception from the conversion is swallowed and the result stays false. That
            // includes a null context, since it is dereferenced inside the try.
            bool result = false;
            try
            {
                result = context.Evaluator.VariantAPI.ToBoolean( value );
            }
            catch( Exception )
            {
            }

            return result;
        }
        //*******************************************
        public string ConvertObjectValueToStringWithDataType( object value, bool encloseValueInSingleQuotes = true )
        {
            // Appends the type code in braces: 5 gives "'5' {Int32}", and new[] { 1, 2 } gives
            // "'[1, 2]' {Int32[]}". Null gives the bare word null, with no quotes or type.
            if( value == null ) return "null";
            
            Type valueType = value.GetType();
            Array arrValue = ( value as Array );
            // For arrays the element type's code is used and "[]" is appended. Types without a
            // specific TypeCode, such as most classes, report Object.
            if( arrValue != null ) valueType = valueType.GetElementType();

            string strType = Type.GetTypeCode( valueType ).ToString();
            if( arrValue != null ) strType += "[]";

            if( encloseValueInSingleQuotes ) 
                return "'" + ConvertObjectValueToString( value ) + "' {" + strType + "}";
            else 
                return ConvertObjectValueToString( value ) + " {" + strType + "}";
        }
        //*******************************************
        internal string ConvertObjectValueToString( object value )
        {
            // Null gives an empty string, and a one-element array gives its element without
            // brackets. Other arrays give their non-null elements in brackets, separated by ", ",
            // so { 1, null, 3 } gives "[1, 3]". An empty or all-null array gives an empty string.
            if( value == null ) return string.Empty;
            
            string retString;

            var valueType = value.GetType();
            if( valueType.IsArray )
            {
                var arrValue = (Array)value;
                if( arrValue.Length == 1 )
                {
                    retString = Convert.ToString( arrValue.GetValue( 0 ) );
                }
                else
                {
                    bool firstValue = true;
                    var retBuilder = new StringBuilder( arrValue.Length * 8 );
                    for( int index = 0; index < arrValue.Length; index++ )
                    {
                        var valueItem = arrValue.GetValue( index );
                        var str = Convert.ToString( arrValue.GetValue( index ) );
                        if( valueItem != null )
                        {
                            if( firstValue )
                            {
                                retBuilder.AppendFormat( "[{0}", str );
                                firstValue = false;
                            }
                            else
                            {
                                retBuilder.AppendFormat( ", {0}", str );
                            }
                        }
                    }
                    if( firstValue == false )
                    {
                        retBuilder.Append( "]" );
                    }
                    retString = retBuilder.ToString();
                }
            }
            else
            {
                retString = Convert.ToString( value );
            }

            return retString;
        }
        //*******************************************
        public void TraceFunctionCall( IEvaluateContext context, string functionName, object result, params object[] args )
        {
            // Produces the same trace line as the method below, just without a trailing message.
            TraceFunctionCallWithMessage( context, functionName, string.Empty, result, args );
        }
        //*******************************************
        public void TraceFunctionCallWithMessage( IEvaluateContext context, string functionName, string message, object result, params object[] args )
        {
            // Builds a line such as "Max( '1' {Int32}; '2' {Int32} ) = '2' {Int32}" and adds "
            // (message)" when the message is not blank. The line is written to the context's
            // trace.
            Guard.VerifyArgumentNotNull( context, nameof( context ) );
            Guard.StringIsNotNullOrWhitespace( functionName, nameof( functionName ) );
            
            var sb = new StringBuilder();
            sb.Append( functionName );
            sb.Append( "(" );

            bool firstArg = true;
            foreach( var arg in args )
            {
                if( firstArg ) firstArg = false;
                else sb.Append( ";" );

                sb.Append( " " );
                sb.Append( ConvertObjectValueToStringWithDataType( arg ) );
            }
            sb.Append( " ) = " + ConvertObjectValueToStringWithDataType( result ) );
            if( !string.IsNullOrWhiteSpace( message ) ) sb.Append( "  (" + message + ")" );

            context.Trace.Write( sb.ToString() );
        }
        //*******************************************
        Array IExpressionUtilsInternal.CopyArray( Array array )
        {
            // Creates a one-dimensional array with the same element type and length and copies the
            // elements into it. Reference-type elements are copied as references, not cloned.
            Type type = array.GetType().GetElementType();
            int length = array.Length;

            Array values = Array.CreateInstance( type, length );
            Array.Copy( array, values, length );
            return values;
        }
        //*******************************************
        public object HandleArrayValue( object value )
        {
            return ConvertToNonArray( value );
        }
        //*******************************************
        public string BuildClassesRegexString( RegexClass includeClasses )
        {
            // Appends one [[:Name:]] class for each set flag, in a fixed order and each prefixed
            // with '|', and the final ToString drops the first '|'. IsDigit with IsLetter gives
            // "[[:IsDigit:]]|[[:IsLetter:]]". At least one listed flag must be set, because the
            // trimming call needs a non-empty builder.
            StringBuilder sb = new StringBuilder();

            if( ( includeClasses & RegexClass.IsControl ) == RegexClass.IsControl ) sb.Append( @"|[[:IsControl:]]" );
            if( ( includeClasses & RegexClass.IsDigit ) == RegexClass.IsDigit ) sb.Append( @"|[[:IsDigit:]]" );
            if( ( includeClasses & RegexClass.IsLetter ) == RegexClass.IsLetter ) sb.Append( @"|[[:IsLetter:]]" );
            if( ( includeClasses & RegexClass.IsLetterOrDigit ) == RegexClass.IsLetterOrDigit ) sb.Append( @"|[[:IsLetterOrDigit:]]" );
            if( ( includeClasses & RegexClass.IsLower ) == RegexClass.IsLower ) sb.Append( @"|[[:IsLower:]]" );
            if( ( includeClasses & RegexClass.IsNumber ) == RegexClass.IsNumber ) sb.Append( @"|[[:IsNumber:]]" );
            if( ( includeClasses & RegexClass.IsPunctuation ) == RegexClass.IsPunctuation ) sb.Append( @"|[[:IsPunctuation:]]" );
            if( ( includeClasses & RegexClass.IsSeparator ) == RegexClass.IsSeparator ) sb.Append( @"|[[:IsSeparator:]]" );
            if( ( includeClasses & RegexClass.IsSymbol ) == RegexClass.IsSymbol ) sb.Append( @"|[[:IsSymbol:]]" );
            if( ( includeClasses & RegexClass.IsUpper ) == RegexClass.IsUpper ) sb.Append( @"|[[:IsUpper:]]" );
            if( ( includeClasses & RegexClass.IsWhiteSpace ) == RegexClass.IsWhiteSpace ) sb.Append( @"|[[:IsWhiteSpace:]]" );
            if( ( includeClasses & RegexClass.IsFormatCharacter ) == RegexClass.IsFormatCharacter ) sb.Append( @"|[[:IsFormatCharacter:]]" );
            if( ( includeClasses & RegexClass.IdentifierStartCharacter ) == RegexClass.IdentifierStartCharacter ) sb.Append( @"|[[:IdentifierStartCharacter:]]" );
            if( ( includeClasses & RegexClass.IdentifierPartCharacter ) == RegexClass.IdentifierPartCharacter ) sb.Append( @"|[[:IdentifierPartCharacter:]]" );
            return sb.ToString( 1, sb.Length - 1 );
        }
        //*******************************************
        public string ConvertValueToDisplayString( object value )
        {
            // Non-arrays go through Convert.ToString, which gives an empty string for null. Array
            // elements are joined by ", " without brackets, so { 1, 2 } gives "1, 2", and null
            // elements contribute empty text.
            Array arr = ( value as Array );
            if( arr == null ) return Convert.ToString( value );

            StringBuilder sb = new StringBuilder();
            for( int index = 0; index < arr.GetLength( 0 ); index++ )
            {
                if( sb.Length > 0 ) sb.Append( ", " );
                sb.Append( Convert.ToString( arr.GetValue( index ) ) );
            }
            return sb.ToString();
        }
    }
}
