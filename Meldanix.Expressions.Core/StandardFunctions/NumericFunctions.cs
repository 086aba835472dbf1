/*
 * Implements numeric expression functions: absolute value, ceiling, floor, min, max, power,
 * rounding, square root, sum, truncation and random numbers. Most single-value functions unwrap
 * their argument, format it as text and parse it as a double with TryParse, ignoring failure, so
 * unparsable input is treated as 0. Min and Max share MinMax, which takes a factory that maps a
 * TypeCode to a comparison for that exact type. Sum works in decimal and throws on unparsable
 * input. Random numbers come from a Random instance created lazily for each thread.
 */
using System;
using System.Globalization;
using Meldanix.Expressions.Attributes;
using Meldanix.Expressions.StandardFunctions;

#pragma warning disable 1591

namespace Meldanix.Expressions.Core.StandardFunctions
{
  class NumericFunctions : INumericFunctions
  {
    /// <summary>
    /// ThreadStatic gives each thread its own Random, and the field starts null on every thread;
    /// this is why GetRandomGenerator creates the instance lazily instead of using an initializer.
    /// </summary>
    [ThreadStatic]
    private static Random _rnd;

    private readonly IExpressionUtilsInternal _expressionUtils;

    public NumericFunctions( IExpressionUtilsInternal expressionUtils )
    {
      Guard.VerifyArgumentNotNull( expressionUtils, nameof( expressionUtils ) );

      _expressionUtils = expressionUtils;
    }

    [FunctionAttribute( "STR_EXPR_ABS_FUNC_DESC" )]
    [FunctionParameter( "Value" )]
    public object Abs( IEvaluateContext context, string functionName, object[] args )
    {
      double doubleValue;
      // The TryParse result is ignored: text such as "abc" leaves 0, so Abs returns 0.
      double.TryParse( Convert.ToString( _expressionUtils.HandleArrayValue( args[ 0 ] ) ), out doubleValue );
      object ret = Math.Abs( doubleValue );
      _expressionUtils.TraceFunctionCall( context, functionName, ret, doubleValue );
      return ret;
    }

    [FunctionAttribute( "STR_EXPR_CEIL_FUNC_DESC" )]
    [FunctionParameter( "Value" )]
    public object Ceil( IEvaluateContext context, string functionName, object[] args )
    {
      double doubleValue;
      double.TryParse( Convert.ToString( _expressionUtils.HandleArrayValue( args[ 0 ] ) ), out doubleValue );
      // The result is rounded toward positive infinity: 2.1 gives 3 and -2.1 gives -2.
      object ret = Math.Ceiling( doubleValue );
      _expressionUtils.TraceFunctionCall( context, functionName, ret, doubleValue );
      return ret;
    }

    [FunctionAttribute( "STR_EXPR_FLOOR_FUNC_DESC" )]
    [FunctionParameter( "Value" )]
    public object Floor( IEvaluateContext context, string functionName, object[] args )
    {
      double doubleValue;
      double.TryParse( Convert.ToString( _expressionUtils.HandleArrayValue( args[ 0 ] ) ), out doubleValue );
      // The result is rounded toward negative infinity: -2.1 gives -3.
      object ret = Math.Floor( doubleValue );
      _expressionUtils.TraceFunctionCall( context, functionName, ret, doubleValue );
      return ret;
    }

    [FunctionAttribute( "STR_EXPR_MAX_FUNC_DESC" )]
    [FunctionParameter( "Value1" )]
    [FunctionParameter( "Value2" )]
    public object Max( IEvaluateContext context, string functionName, object[] args )
    {
      // The factory returns a comparer that unboxes to the exact type; any other type code, such
      // as Boolean or Char, yields null, and MinMax then reports 0.
      return MinMax( context, args, nameof( Max ), typeCode =>
        {
          switch( typeCode )
          {
            case TypeCode.Byte:
              // A direct unboxing cast works only because MinMax picks the comparer after making
              // both type codes equal.
              return ( v1, v2 ) => Math.Max( (Byte)v1, (Byte)v2 );

            case TypeCode.Decimal:
              return ( v1, v2 ) => Math.Max( (Decimal)v1, (Decimal)v2 );

            case TypeCode.Double:
              return ( v1, v2 ) => Math.Max( (Double)v1, (Double)v2 );

            case TypeCode.Single:
              return ( v1, v2 ) => Math.Max( (Single)v1, (Single)v2 );

            case TypeCode.Int32:
              return ( v1, v2 ) => Math.Max( (Int32)v1, (Int32)v2 );

            case TypeCode.Int64:
              return ( v1, v2 ) => Math.Max( (Int64)v1, (Int64)v2 );

            case TypeCode.SByte:
              return ( v1, v2 ) => Math.Max( (SByte)v1, (SByte)v2 );

            case TypeCode.Int16:
              return ( v1, v2 ) => Math.Max( (Int16)v1, (Int16)v2 );

            case TypeCode.UInt32:
              return ( v1, v2 ) => Math.Max( (UInt32)v1, (UInt32)v2 );

            case TypeCode.UInt64:
              return ( v1, v2 ) => Math.Max( (UInt64)v1, (UInt64)v2 );

            case TypeCode.UInt16:
              return ( v1, v2 ) => Math.Max( (UInt16)v1, (UInt16)v2 );

            default:
              return null;
          }
        } );
    }

    [FunctionAttribute( "STR_EXPR_MIN_FUNC_DESC" )]
    [FunctionParameter( "Value1" )]
    [FunctionParameter( "Value2" )]
    public object Min( IEvaluateContext context, string functionName, object[] args )
    {
      // This mirrors Max with Math.Min; both switches must list the same types.
      return MinMax( context, args, nameof( Min ), typeCode =>
        {
          switch( typeCode )
          {
            case TypeCode.Byte:
              return ( v1, v2 ) => Math.Min( (Byte)v1, (Byte)v2 );

            case TypeCode.Decimal:
              return ( v1, v2 ) => Math.Min( (Decimal)v1, (Decimal)v2 );

            case TypeCode.Double:
              return ( v1, v2 ) => Math.Min( (Double)v1, (Double)v2 );

            case TypeCode.Single:
              return ( v1, v2 ) => Math.Min( (Single)v1, (Single)v2 );

            case TypeCode.Int32:
              return ( v1, v2 ) => Math.Min( (Int32)v1, (Int32)v2 );

            case TypeCode.Int64:
              return ( v1, v2 ) => Math.Min( (Int64)v1, (Int64)v2 );

            case TypeCode.SByte:
              return ( v1, v2 ) => Math.Min( (SByte)v1, (SByte)v2 );

            case TypeCode.Int16:
              return ( v1, v2 ) => Math.Min( (Int16)v1, (Int16)v2 );

            case TypeCode.UInt32:
              return ( v1, v2 ) => Math.Min( (UInt32)v1, (UInt32)v2 );

            case TypeCode.UInt64:
              return ( v1, v2 ) => Math.Min( (UInt64)v1, (UInt64)v2 );

            case TypeCode.UInt16:
              return ( v1, v2 ) => Math.Min( (UInt16)v1, (UInt16)v2 );

            default:
              return null;
          }
        } );
    }

    [FunctionAttribute( "STR_EXPR_POW_FUNC_DESC" )]
    [FunctionParameter( "Value1" )]
    [FunctionParameter( "Value2" )]
    public object Pow( IEvaluateContext context, string functionName, object[] args )
    {
      double value, power;
      // Either argument failing to parse becomes 0; Math.Pow(0, 0) returns 1.
      double.TryParse( Convert.ToString( _expressionUtils.HandleArrayValue( args[ 0 ] ) ), out value );
      double.TryParse( Convert.ToString( _expressionUtils.HandleArrayValue( args[ 1 ] ) ), out power );
      double ret = Math.Pow( value, power );

      _expressionUtils.TraceFunctionCall( context, functionName, ret, value, power );
      return ret;
    }

    [FunctionAttribute( "STR_EXPR_ROUND_FUNC_DESC" )]
    [FunctionParameter( "Value" )]
    [FunctionParameter( "Decimal_Places" )]
    public object Round( IEvaluateContext context, string functionName, object[] args )
    {
      double value;
      double.TryParse( Convert.ToString( _expressionUtils.HandleArrayValue( args[ 0 ] ) ), out value );
      int decimals;
      // Decimal places that fail to parse become 0, which gives a whole number; Math.Round rounds
      // midpoints to even and throws if the digit count is outside 0 to 15.
      int.TryParse( Convert.ToString( _expressionUtils.HandleArrayValue( args[ 1 ] ) ), out decimals );

      object ret = Math.Round( value, decimals );
      _expressionUtils.TraceFunctionCall( context, functionName, ret, value, decimals );
      return ret;
    }

    [FunctionAttribute( "STR_EXPR_SQRT_FUNC_DESC" )]
    [FunctionParameter( "Value" )]
    public object Sqrt( IEvaluateContext context, string functionName, object[] args )
    {
      double value;
      double.TryParse( Convert.ToString( _expressionUtils.HandleArrayValue( args[ 0 ] ) ), out value );
      // A negative input gives NaN, not an error.
      double ret = Math.Sqrt( value );
      _expressionUtils.TraceFunctionCall( context, functionName, ret, value );
      return ret;
    }

    [FunctionAttribute( "STR_EXPR_SUM_FUNC_DESC" )]
    [FunctionParameter( "Value" )]
    public object Sum( IEvaluateContext context, string functionName, object[] args )
    {
      // The raw argument is not unwrapped so that an array can be summed element by element; a
      // null argument sums to 0.
      object valueRaw = args[ 0 ];

      decimal val = 0;
      if( valueRaw != null )
      {
        Array array = valueRaw as Array;
        if( array != null )
        {
          foreach( object value in array )
          {
            string stringValue = Convert.ToString( value );
            decimal decimalValue;
            // Each element is formatted as text and parsed as a decimal: elements 1 and 2.5 give
            // 3.5.
            if( decimal.TryParse( stringValue, out decimalValue ) )
            {
              val += decimalValue;
            }
            else
            {
              // The failure is written to the trace before throwing, so the offending text appears
              // in both.
              string errorMessage = string.Format( "Unable to convert {0} to a decimal", Convert.ToString( stringValue ) );
              context.Trace.Write( errorMessage );
              throw new Exception( errorMessage );
            }
          }
        }
        else
        {
          // A scalar is parsed straight into the total, so its own value is returned.
          if( !Decimal.TryParse( Convert.ToString( valueRaw ), out val ) )
          {
            string errorMessage = string.Format( "Unable to convert {0} to a decimal", Convert.ToString( valueRaw ) );
            context.Trace.Write( errorMessage );
            throw new Exception( errorMessage );
          }
        }
      }

      _expressionUtils.TraceFunctionCall( context, functionName, val, valueRaw );
      return val;
    }

    [FunctionAttribute( "STR_EXPR_TRUNCATE_FUNC_DESC" )]
    [FunctionParameter( "Value" )]
    public object Truncate( IEvaluateContext context, string functionName, object[] args )
    {
      double value;
      double.TryParse( Convert.ToString( _expressionUtils.HandleArrayValue( args[ 0 ] ) ), out value );
      // The fraction is dropped toward zero: -2.7 gives -2.
      object ret = Math.Truncate( value );
      _expressionUtils.TraceFunctionCall( context, functionName, ret, value );
      return ret;
    }

    [FunctionAttribute( "STR_EXPR_RND_FUNC_DESC" )]
    public object Rnd( IEvaluateContext context, string functionName, object[] args )
    {
      Random rnd = GetRandomGenerator();
      // The result lies in the range from 0 inclusive to 1 exclusive.
      double ret = rnd.NextDouble();
      _expressionUtils.TraceFunctionCall( context, functionName, ret );
      return ret;
    }

    [FunctionAttribute( "STR_EXPR_RNDINT_FUNC_DESC" )]
    [FunctionParameter( "Min_Inclusive" )]
    [FunctionParameter( "Max_Exclusive" )]
    public object RndInt( IEvaluateContext context, string functionName, object[] args )
    {
      int minValue = Convert.ToInt32( _expressionUtils.HandleArrayValue( args[ 0 ] ) );
      int maxValue = Convert.ToInt32( _expressionUtils.HandleArrayValue( args[ 1 ] ) );
      Random rnd = GetRandomGenerator();
      // The minimum is inclusive and the maximum exclusive; equal bounds return the minimum, and a
      // minimum greater than the maximum throws.
      int ret = rnd.Next( minValue, maxValue );
      _expressionUtils.TraceFunctionCall( context, functionName, ret, minValue, maxValue );
      return ret;
    }

    #region Helper methods

    private static Random GetRandomGenerator()
    {
      if( _rnd == null ) _rnd = new Random();
      return _rnd;
    }

    /// <summary>
    /// Unwraps both arguments, converts them to a common type if needed, then applies the comparer
    /// that the factory supplies for that type.
    /// </summary>
    private object MinMax( IEvaluateContext context, object[] args, string functionName, Func<TypeCode, Func<object, object, object>> fnGetCalcFunc )
    {
      object value1 = _expressionUtils.HandleArrayValue( args[ 0 ] );
      object value2 = _expressionUtils.HandleArrayValue( args[ 1 ] );
      object ret = null;

      // If either value is null, this returns the boxed int 0 and writes no trace.
      if( value1 == null || value2 == null ) return 0;

      TypeCode v1Code = Type.GetTypeCode( value1.GetType() );
      TypeCode v2Code = Type.GetTypeCode( value2.GetType() );

      // If the types differ, or both values are strings, both are parsed as invariant decimals:
      // Int32 5 and Double 2.5 become 5 and 2.5, and "10" versus "9" compares numerically.
      if( v1Code != v2Code || ( ( v1Code == TypeCode.String ) && ( v2Code == TypeCode.String ) ) )
      {
        if( !Decimal.TryParse( Convert.ToString( value1, NumberFormatInfo.InvariantInfo ), NumberStyles.Number | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo, out decimal dummyValue ) )
        {
          // A value that does not parse is treated as zero, and a warning is written to the trace
          // instead of throwing.
          dummyValue = 0;
          context.Trace.Write( string.Format( "WARNING: Unable to convert '{0}' to a number, value will be treated as zero", value1 ) );
        }

        if( !Decimal.TryParse( Convert.ToString( value2, NumberFormatInfo.InvariantInfo ), NumberStyles.Number | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo, out decimal dummyValue2 ) )
        {
          dummyValue2 = 0;
          context.Trace.Write( string.Format( "WARNING: Unable to convert '{0}' to a number, value will be treated as zero", value2 ) );
        }

        value1 = dummyValue;
        v1Code = TypeCode.Decimal;

        value2 = dummyValue2;
        v2Code = TypeCode.Decimal;
      }

      // At this point v1Code equals v2Code, so one comparer fits both values.
      var calcFunc = fnGetCalcFunc( v1Code );
      bool bResult = ( calcFunc != null );
      if( bResult )
      {
        ret = calcFunc( value1, value2 );
      }

      // An unsupported type gives 0, and the trace carries a warning; two booleans are an example.
      if( !bResult )
      {
        ret = 0;
        _expressionUtils.TraceFunctionCallWithMessage( context, functionName, "WARNING: one or both data types are not supported", ret, value1, value2 );
      }
      else
      {
        _expressionUtils.TraceFunctionCall( context, functionName, ret, value1, value2 );
      }

      return ret;
    }
    #endregion

    #region Function Manager Methods
    /// <summary>
    /// Interface calls forward to the public methods and supply the method name as the name used in
    /// trace output.
    /// </summary>
    object INumericFunctions.Abs( IEvaluateContext context, object[] args )
    {
      return Abs( context, nameof( Abs ), args );
    }
    object INumericFunctions.Ceil( IEvaluateContext context, object[] args )
    {
      return Ceil( context, nameof( Ceil ), args );
    }
    object INumericFunctions.Floor( IEvaluateContext context, object[] args )
    {
      return Floor( context, nameof( Floor ), args );
    }
    object INumericFunctions.Max( IEvaluateContext context, object[] args )
    {
      return Max( context, nameof( Max ), args );
    }
    object INumericFunctions.Min( IEvaluateContext context, object[] args )
    {
      return Min( context, nameof( Min ), args );
    }
    object INumericFunctions.Pow( IEvaluateContext context, object[] args )
    {
      return Pow( context, nameof( Pow ), args );
    }
    object INumericFunctions.Rnd( IEvaluateContext context, object[] args )
    {
      return Rnd( context, nameof( Rnd ), args );
    }
    object INumericFunctions.RndInt( IEvaluateContext context, object[] args )
    {
      return RndInt( context, nameof( RndInt ), args );
    }
    object INumericFunctions.Round( IEvaluateContext context, object[] args )
    {
      return Round( context, nameof( Round ), args );
    }
    object INumericFunctions.Sqrt( IEvaluateContext context, object[] args )
    {
      return Sqrt( context, nameof( Sqrt ), args );
    }
    object INumericFunctions.Sum( IEvaluateContext context, object[] args )
    {
      return Sum( context, nameof( Sum ), args );
    }
    object INumericFunctions.Truncate( IEvaluateContext context, object[] args )
    {
      return Truncate( context, nameof( Truncate ), args );
    }
    #endregion
  }
}
