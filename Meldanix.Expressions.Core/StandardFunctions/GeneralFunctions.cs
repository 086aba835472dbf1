/*
 * Implements general-purpose expression functions: picking array elements, searching, counting
 * with an optional regex filter, turning wildcards into a regex, evaluating nested expressions,
 * splitting strings into segments, choosing a value on a condition, testing for null, sorting, and
 * taking the first or last element. Each public function reads its arguments by position from a
 * raw object array. It often unwraps an argument through HandleArrayValue before converting it,
 * reports its result through TraceFunctionCall, and returns it as object. Argument counts are not
 * checked here, so a short array throws on indexing. The only state is the injected utilities
 * object, shared by every function.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Meldanix.Expressions.Attributes;
using Meldanix.Expressions.StandardFunctions;

#pragma warning disable 1591

namespace Meldanix.Expressions.Core.StandardFunctions
{
  class GeneralFunctions : IGeneralFunctions
  {
    /// <summary>
    /// Utilities used to unwrap arguments, convert to boolean, copy arrays and write trace output;
    /// the constructor guarantees it is non-null.
    /// </summary>
    private readonly IExpressionUtilsInternal _expressionUtils;

    public GeneralFunctions( IExpressionUtilsInternal expressionUtils )
    {
      // Rejecting null here lets every function use the field without further checks.
      Guard.VerifyArgumentNotNull( expressionUtils, nameof( expressionUtils ) );

      _expressionUtils = expressionUtils;
    }

    [FunctionAttribute( "STR_EXPR_ARRAYVALUE_FUNC_DESC" )]
    [FunctionParameter( "Value" )]
    [FunctionParameter( "Index" )]
    [FunctionParameter( "Default_value" )]
    public object ArrayValue( IEvaluateContext context, string functionName, object[] args )
    {
      // The first argument stays raw and is not unwrapped, so that an array can be indexed rather
      // than reduced to one value.
      object valueObject = args[ 0 ];
      // A null index converts to 0; non-numeric text makes Convert.ToInt32 throw.
      int index = Convert.ToInt32( _expressionUtils.HandleArrayValue( args[ 1 ] ) );
      string defValue = Convert.ToString( _expressionUtils.HandleArrayValue( args[ 2 ] ) );
      // The default is returned as a string, even when a number was supplied for it.
      object value = defValue;
      if( valueObject != null )
      {
        Array values = valueObject as Array;
        if( values != null )
        {
          // An out-of-range index keeps the default; for a 3-element array, index 3 or -1 returns
          // the default.
          if( index >= 0 && index < values.Length )
          {
            value = values.GetValue( index );
          }
        }
        else
        {
          // A non-array value is treated like a one-element array: index 0 returns the value
          // itself, and any other index returns the default.
          if( index == 0 )
          {
            value = valueObject;
          }
        }
      }

      _expressionUtils.TraceFunctionCall( context, functionName, value, valueObject, index, defValue );
      return value;
    }

    [FunctionAttribute( "STR_EXPR_INDEXOF_FUNC_DESC" )]
    [FunctionParameter( "Array" )]
    [FunctionParameter( "Value" )]
    [FunctionOptionalParameter( "IgnoreCase" )]
    public object IndexOf( IEvaluateContext context, string functionName, object[] args )
    {
      object arrayObject = args[ 0 ];
      object valueObject = args[ 1 ];
      // The flag is nullable so that the trace can show whether IgnoreCase was supplied; when it
      // is omitted, comparison is case-sensitive.
      bool? ignoreCase = ( args.Length == 3 ) ? new bool?( Convert.ToBoolean( args[ 2 ] ) ) : null;
      int ret = -1;

      if( arrayObject != null )
      {
        Array arrayValue = args[ 0 ] as Array;
        if( arrayValue == null )
        {
          // A scalar is wrapped in a one-element array of its own type so that the same loop
          // handles it: the result is 0 if it equals the value and -1 otherwise.
          Type aType = arrayObject.GetType();
          arrayValue = Array.CreateInstance(aType, 1);
          arrayValue.SetValue(arrayObject, 0);
        }

        // Only the first dimension is scanned, and the loop stops at the first match; a null first
        // argument or no match leaves -1.
        for( int x = 0; x < arrayValue.GetLength( 0 ); x++ )
        {
          var candidateValue = arrayValue.GetValue( x );
          // Equality is delegated to the evaluator's variant API, so the rules for comparing mixed
          // types come from there.
          if( context.Evaluator.VariantAPI.IsEqual( candidateValue, valueObject, ignoreCase.GetValueOrDefault( false ) ) )
          {
            ret = x;
            break;
          }
        }
      }

      if( ignoreCase.HasValue )
      {
        _expressionUtils.TraceFunctionCall( context, functionName, ret, arrayObject, valueObject, ignoreCase );
      }
      else
      {
        _expressionUtils.TraceFunctionCall( context, functionName, ret, arrayObject, valueObject );
      }
      return ret;
    }

    [FunctionAttribute( "STR_EXPR_CONVWCTOREGEX_FUNC_DESC" )]
    [FunctionParameter( "Wildcard_Value" )]
    public object ConvWildcardToRegEx( IEvaluateContext context, string functionName, object[] args )
    {
      // The result is anchored only at the end; see ConvertToRegEx.
      string wildcard_expr = Convert.ToString( _expressionUtils.HandleArrayValue( args[ 0 ] ) );
      string regex_expr = ConvertToRegEx( wildcard_expr );

      _expressionUtils.TraceFunctionCall( context, functionName, regex_expr, wildcard_expr );
      return regex_expr;
    }

    [FunctionAttribute( "STR_EXPR_COUNT_FUNC_DESC" )]
    [FunctionParameter( "Value" )]
    [FunctionOptionalParameter( "RegEx_Pattern" )]
    [FunctionOptionalParameter( "IgnoreCase" )]
    public object Count( IEvaluateContext context, string functionName, object[] args )
    {
      object values = args[ 0 ];

      long count = 0;
      bool hasPattern = false;
      string regExString = null;
      // Passing any second argument turns on pattern filtering, whatever its text.
      if( args.Length >= 2 )
      {
        hasPattern = true;
        regExString = Convert.ToString( _expressionUtils.HandleArrayValue( args[ 1 ] ) );
      }

      // Unlike IndexOf, matching here is case-insensitive unless a third argument turns it off.
      bool ignoreCase = true;
      if( args.Length == 3 )
      {
        ignoreCase = _expressionUtils.ConvertToBoolean( context, _expressionUtils.HandleArrayValue( args[ 2 ] ) );
      }

      // Singleline lets '.' match newlines inside item text.
      RegexOptions regexOptions = RegexOptions.Singleline;
      if( ignoreCase ) regexOptions |= RegexOptions.IgnoreCase;

      if( values != null )
      {
        Array array = values as Array;
        if( array != null )
        {
          if( hasPattern )
          {
            // The regex is built once per call; an invalid pattern throws from the Regex
            // constructor.
            Regex regEx = new Regex( regExString, regexOptions );

            foreach( object item in array )
            {
              // Each item is matched as text; for items "a1", "b2", "a3" and the pattern "^a", the
              // count is 2.
              if( regEx.IsMatch( Convert.ToString( item ) ) ) count++;
            }
          }
          else
          {
            // Without a pattern the count is Array.Length, which for a multidimensional array is
            // the total element count.
            count = array.Length;
          }
        }
        else
        {
          // A scalar counts as a single item (0 or 1), and a null value counts as 0.
          if( hasPattern )
          {
            Regex regEx = new Regex( regExString, regexOptions );
            if( regEx.IsMatch( Convert.ToString( values ) ) ) count = 1;
          }
          else
          {
            count = 1;
          }
        }
      }

      if( hasPattern )
      {
        _expressionUtils.TraceFunctionCall( context, functionName, count, values, regExString, ignoreCase );
      }
      else
      {
        _expressionUtils.TraceFunctionCall( context, functionName, count, values );
      }
      return count;
    }

    [FunctionAttribute( "STR_EXPR_EVAL_FUNC_DESC" )]
    [FunctionParameter( "Expression" )]
    public object Eval( IEvaluateContext context, string functionName, object[] args )
    {
      string expression = Convert.ToString( _expressionUtils.HandleArrayValue( args[ 0 ] ) );

      if( context.Mode == EvaluatorMode.Validate )
      {
        // If we're validating just return the string since we can't validate it
        return expression;
      }

      // A fresh evaluator is created with the current language and options, and the current module
      // contexts are passed to it, so the nested expression sees the same modules.
      IEvaluator evaluator = context.Language.CreateEvaluator( context.Evaluator.Options );

      // Trace output from the nested evaluation is indented, and the indent is undone when the
      // using block exits, even if an exception is thrown.
      using( context.Trace.Indent() )
      {
        object ret;
        try
        {
          // The internal interface lets the current mode and trace flow into the nested run;
          // otherwise the public Evaluate gets only the module contexts.
          IEvaluatorInternal intEvaluator = evaluator as IEvaluatorInternal;
          if( intEvaluator != null )
          {
            ret = intEvaluator.Evaluate( context.Mode, expression, context.Trace, context.ModuleContexts );
          }
          else
          {
            ret = evaluator.Evaluate( expression, context.ModuleContexts );
          }
        }
        catch( Exception exc )
        {
          // Every failure is rethrown with the expression text, and the original exception is kept
          // as the inner exception.
          throw new Exception( "Eval function failed to evaluate expression: " + expression, exc );
        }

        _expressionUtils.TraceFunctionCall( context, functionName, ret, expression );
        return ret;
      }
    }

    [FunctionAttribute( "STR_EXPR_GETSEGMENT_FUNC_DESC" )]
    [FunctionParameter( "Value" )]
    [FunctionParameter( "Delimiter" )]
    [FunctionParameter( "Index" )]
    [FunctionParameter( "Default_Value" )]
    public object GetSegment( IEvaluateContext context, string functionName, object[] args )
    {
      string value = Convert.ToString( _expressionUtils.HandleArrayValue( args[ 0 ] ) );
      string delimitValue = Convert.ToString( _expressionUtils.HandleArrayValue( args[ 1 ] ) );
      int index = Convert.ToInt32( _expressionUtils.HandleArrayValue( args[ 2 ] ) );
      string defValue = Convert.ToString( _expressionUtils.HandleArrayValue( args[ 3 ] ) );

      // Calculate the index from a '1' base instead of '0' for a more natural list
      index--;

      object ret;
      if( value == null )
      {
        ret = null;
      }
      else
      {
        // The value is split on the whole delimiter string with empty segments kept: for "a,,b"
        // and ",", Index 3 gives "b" and Index 2 gives "".
        string[] split = value.Split( new string[] { delimitValue }, StringSplitOptions.None );
        // This rejects zero-based indexes below 0 or at least the segment count: for "a,b", Index
        // 0 or 3 returns the default.
        if( index < 0 || ( index + 1 > split.Length ) )
        {
          ret = defValue;
        }
        else
        {
          ret = split[ index ];
        }
      }

      // The trace receives the zero-based index, not the one the caller passed.
      _expressionUtils.TraceFunctionCall( context, functionName, ret, value, delimitValue, index, defValue );
      return ret;
    }

    [FunctionAttribute( "STR_EXPR_IIF_FUNC_DESC" )]
    [FunctionParameter( "Expression" )]
    [FunctionParameter( "True_Value" )]
    [FunctionParameter( "False_Value" )]
    public object IIf( IEvaluateContext context, string functionName, object[] args )
    {
      // Only the condition is unwrapped and converted; the chosen branch is returned raw, so an
      // array stays an array.
      bool expr = _expressionUtils.ConvertToBoolean( context, _expressionUtils.HandleArrayValue( args[ 0 ] ) );
      object value = ( expr ) ? args[ 1 ] : args[ 2 ];
      _expressionUtils.TraceFunctionCall( context, functionName, value, expr, args[ 1 ], args[ 2 ] );
      return value;
    }

    [FunctionAttribute( "STR_EXPR_ISNULL_FUNC_DESC" )]
    [FunctionParameter( "Value" )]
    public object IsNull( IEvaluateContext context, string functionName, object[] args )
    {
      // Only a real null counts; an empty string or an empty array yields false.
      object value = args[ 0 ] == null;
      _expressionUtils.TraceFunctionCall( context, functionName, value, args[ 0 ] );
      return value;
    }

    [FunctionAttribute( "STR_EXPR_SORT_FUNC_DESC" )]
    [FunctionParameter( "Array" )]
    [FunctionParameter( "Ascending" )]
    public object Sort( IEvaluateContext context, string functionName, object[] args )
    {
      object arrayObj = args[ 0 ];
      // Unlike most arguments, the direction flag is passed to ConvertToBoolean without
      // HandleArrayValue.
      bool ascendSort = _expressionUtils.ConvertToBoolean( context, args[ 1 ] );

      object ret;
      Array array = arrayObj as Array;
      // A non-array value is returned unchanged, because there is nothing to sort.
      if( array == null )
      {
        ret = arrayObj;
        _expressionUtils.TraceFunctionCall( context, functionName, ret, arrayObj, ascendSort );
        return ret;
      }

      // Sorting a copy leaves the caller's array untouched; Array.Sort uses the default comparer,
      // so elements that cannot be compared with each other make it throw.
      Array values = _expressionUtils.CopyArray( array );
      Array.Sort( values );

      // Descending order is produced by reversing the ascending result.
      if( !ascendSort )
      {
        Array.Reverse( values );
      }

      ret = values;
      _expressionUtils.TraceFunctionCall( context, functionName, ret, arrayObj, ascendSort );
      return ret;
    }

    [FunctionAttribute( "STR_EXPR_FIRST_FUNC_DESC" )]
    [FunctionParameter( "Array" )]
    [FunctionParameter( "Default_value" )]
    public object First( IEvaluateContext context, string functionName, object[] args )
    {
      object valueObject = args[ 0 ];
      string defValue = Convert.ToString( _expressionUtils.HandleArrayValue( args[ 1 ] ) );
      object value = defValue;
      if( valueObject != null )
      {
        Array values = valueObject as Array;
        // Unlike ArrayValue, a non-array value yields the default, not the value itself; an empty
        // array also yields the default.
        if( values != null && values.Length > 0 )
        {
          value = values.GetValue( 0 );
        }
      }

      _expressionUtils.TraceFunctionCall( context, functionName, value, valueObject, defValue );
      return value;
    }

    [FunctionAttribute( "STR_EXPR_LAST_FUNC_DESC" )]
    [FunctionParameter( "Array" )]
    [FunctionParameter( "Default_value" )]
    public object Last( IEvaluateContext context, string functionName, object[] args )
    {
      object valueObject = args[ 0 ];
      string defValue = Convert.ToString( _expressionUtils.HandleArrayValue( args[ 1 ] ) );
      object value = defValue;
      if( valueObject != null )
      {
        Array values = valueObject as Array;
        if( values != null && values.Length > 0 )
        {
          // Length - 1 is safe here because the check above excludes empty arrays.
          value = values.GetValue( values.Length - 1 );
        }
      }

      _expressionUtils.TraceFunctionCall( context, functionName, value, valueObject, defValue );
      return value;
    }

    #region Helper methods

    /// <summary>
    /// Converts a wildcard pattern into regex text: '?' matches one character, '*' matches any run,
    /// other regex metacharacters are escaped, and the result is anchored at the end.
    /// </summary>
    private static string ConvertToRegEx( string testValue )
    {
      StringBuilder sb = new StringBuilder( testValue.Length );

      // Split the regexpr based upon wildcards we should treat differently since they may be in the string
      Regex splitRegEx = new Regex( @"(\.|\$|\^|\{|\[|\(|\||\)|\*|\+|\?|\\)", RegexOptions.Singleline, TimeSpan.FromSeconds( 30 ) );
      // The capturing group makes Split keep each metacharacter as its own item: "a*.txt" yields
      // "a", "*", "", ".", "txt" and becomes a(.)*\.txt$.
      string[] split = splitRegEx.Split( testValue );

      foreach( string item in split )
      {
        if( item.CompareTo( "?" ) == 0 )
        {
          sb.Append( "(.)" );
        }
        else if( item.CompareTo( "*" ) == 0 )
        {
          sb.Append( "(.)*" );
        }
        else if( item.CompareTo( "." ) == 0 ||
          item.CompareTo( "$" ) == 0 ||
          item.CompareTo( "^" ) == 0 ||
          item.CompareTo( "{" ) == 0 ||
          item.CompareTo( "[" ) == 0 ||
          item.CompareTo( "(" ) == 0 ||
          item.CompareTo( "|" ) == 0 ||
          item.CompareTo( ")" ) == 0 ||
          item.CompareTo( "+" ) == 0 ||
          item.CompareTo( "\\" ) == 0 )
        {
          // Other metacharacters are prefixed with a backslash so that they match literally.
          sb.AppendFormat( "{0}{1}", @"\", item );
        }
        else
        {
          sb.Append( item );
        }
      }

      // Only the end is anchored, so with IsMatch the pattern can start matching anywhere in the
      // text.
      sb.Append( "$" );

      return sb.ToString();
    }

    #endregion

    #region Function Manager Methods
    /// <summary>
    /// Interface calls forward to the public methods and supply the method name as the name used in
    /// trace output.
    /// </summary>
    object IGeneralFunctions.ArrayValue( IEvaluateContext context, object[] args )
    {
      return ArrayValue( context, nameof( ArrayValue ), args );
    }
    object IGeneralFunctions.IndexOf( IEvaluateContext context, object[] args )
    {
      return IndexOf( context, nameof( IndexOf ), args );
    }
    object IGeneralFunctions.ConvWildcardToRegEx( IEvaluateContext context, object[] args )
    {
      return ConvWildcardToRegEx( context, nameof( ConvWildcardToRegEx ), args );
    }
    object IGeneralFunctions.Count( IEvaluateContext context, object[] args )
    {
      return Count( context, nameof( Count ), args );
    }
    object IGeneralFunctions.Eval( IEvaluateContext context, object[] args )
    {
      return Eval( context, nameof( Eval ), args );
    }
    object IGeneralFunctions.GetSegment( IEvaluateContext context, object[] args )
    {
      return GetSegment( context, nameof( GetSegment ), args );
    }
    object IGeneralFunctions.IIf( IEvaluateContext context, object[] args )
    {
      return IIf( context, nameof( IIf ), args );
    }
    object IGeneralFunctions.IsNull( IEvaluateContext context, object[] args )
    {
      return IsNull( context, nameof( IsNull ), args );
    }
    object IGeneralFunctions.Sort( IEvaluateContext context, object[] args )
    {
      return Sort( context, nameof( Sort ), args );
    }
    object IGeneralFunctions.First( IEvaluateContext context, object[] args )
    {
      return First( context, nameof( First ), args );
    }
    object IGeneralFunctions.Last( IEvaluateContext context, object[] args )
    {
      return Last( context, nameof( Last ), args );
    }
    #endregion
  }
}
