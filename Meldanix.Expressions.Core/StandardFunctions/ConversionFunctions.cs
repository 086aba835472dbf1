/*
 * Converts the first argument of an expression function call to a date, double, decimal, int, long
 * or string value. Each conversion reads only args[0], so args must hold at least one element or
 * indexing throws. A non-array value gives one result, while an array gives a typed array with one
 * converted item per input element. Text that fails to parse falls back to zero, an empty value or
 * null instead of throwing. Every method sends the result and the original argument to the shared
 * tracing helper before returning, and the explicit interface members forward to the public
 * methods with fixed function names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Expressions.Core.StandardFunctions
{
	/// <summary>
	/// Conversion functions take a single value or an array; an array is converted element by
	/// element into a typed array.
	/// </summary>
	class ConversionFunctions : Meldanix.Expressions.StandardFunctions.IConversionFunctions
	{
		/// <summary>
		/// Shared tracing helper. The constructor rejects null, so every conversion method can call
		/// it without checking.
		/// </summary>
		private readonly IExpressionUtilsInternal _expressionUtils;

		public ConversionFunctions( IExpressionUtilsInternal expressionUtils )
		{
			Guard.VerifyArgumentNotNull( expressionUtils, nameof(expressionUtils) );
			
			_expressionUtils = expressionUtils;
		}

		#region IConversionFunctions

		[ Attributes.Function( "STR_EXPR_CDATE_FUNC_DESC" ) ]
		[ Attributes.FunctionParameter( "Value" ) ]
		public object CDate( IEvaluateContext context, string functionName, object[] args )
		{
			// Stays null when the argument is null or a single value does not parse as a date, so
			// CDate, unlike the numeric conversions, can return null rather than a zero value.
			object retVal = null;

			if( args[ 0 ] != null )
			{
				DateTime outVal;
				if( !( args[ 0 ] is Array args0 ) )
				{
					
					// Convert.ToString and DateTime.TryParse both use the current culture, so the
					// same text can parse differently on machines with different settings.
					if( DateTime.TryParse( Convert.ToString( args[ 0 ] ), out outVal ) )
						retVal = outVal;
				}
				else
				{
					// Inside an array a failed parse adds default(DateTime) instead of null, which
					// keeps the result the same length as the input. A null element becomes an
					// empty string and fails to parse too.
					var cdateVals = new List<DateTime>();
					foreach( object o in args0 )
					{
						if( DateTime.TryParse( Convert.ToString( o ), out outVal ) )
							cdateVals.Add( outVal );
						else
							cdateVals.Add( new DateTime() );
					}
					retVal = cdateVals.ToArray();
				}
			}
			// Only the first argument is traced, whatever else args holds.
			_expressionUtils.TraceFunctionCall( context, functionName, retVal, new object[] { args[ 0 ] } );
			
			return retVal;

		}

		[ Attributes.Function( "STR_EXPR_CDBL_FUNC_DESC" ) ]
		[ Attributes.FunctionParameter( "Value" ) ]
		public object CDbl( IEvaluateContext context, string functionName, object[] args )
		{
			// Preset to 0.0 so that a null argument or text such as "10 10" returns zero. A single
			// value therefore always comes back as a double, and an array as double[].
			object retVal = 0.0;

			if( args[ 0 ] != null )
			{
				if( !( args[ 0 ] is Array args0 ) )
				{
					//see if the string form of the passed in value can be converted to a double
					//for cases like "string 10" or "10 10" cast these out as being 0
					if( double.TryParse( Convert.ToString( args[ 0 ] ), out var outVal ) )
						retVal = outVal;
				}
				else
				{
					var arrayVal = new List<double>();
					foreach( object o in args0 )
					{
						if( double.TryParse( Convert.ToString( o ), out var outVal ) )
							arrayVal.Add( outVal );
						else
							arrayVal.Add( 0.0 );
					}
					retVal = arrayVal.ToArray();
				}
			}
			// The traced argument is the raw input, not the converted value, so a trace shows for
			// example "abc" beside the result 0.
			_expressionUtils.TraceFunctionCall( context, functionName, retVal, new object[] { args[ 0 ] } );
			return retVal;
		}

		[ Attributes.Function( "STR_EXPR_CDEC_FUNC_DESC" ) ]
		[ Attributes.FunctionParameter( "Value" ) ]
		public object CDec( IEvaluateContext context, string functionName, object[] args )
		{
			// Kept in a local so the trace below reports the untouched input.
			object arg = args[ 0 ];
			object retVal = null;

			if( arg == null )
			{
				// A null argument gives decimal zero, matching CInt, CLng and CDbl rather than
				// CDate.
				retVal = new decimal();
			}
			else
			{
				if( !( arg is Array args0 ) )
				{
					if( decimal.TryParse( Convert.ToString( arg ), out var localValue ) )
						retVal = localValue;
					else
						retVal = new decimal();   //return 0 if value is not convertable
				}
				else
				{
					var localValues = new List<decimal>();
					foreach( object o in args0 )
					{
						if( decimal.TryParse( Convert.ToString( o ), out var localValue ) )
							localValues.Add( localValue );
						else
							localValues.Add( new decimal() );  //add 0 if not convertable
					}
					// The typed decimal[] is returned as object, so callers must test for Array to
					// tell it apart from a single decimal.
					retVal = localValues.ToArray();
				}
			}
			_expressionUtils.TraceFunctionCall( context, functionName, retVal, new object[] { arg } );
			return retVal;
		}

		[ Attributes.Function( "STR_EXPR_CINT_FUNC_DESC" ) ]
		[ Attributes.FunctionParameter( "Value" ) ]
		public object CInt( IEvaluateContext context, string functionName, object[] args )
		{
			object retVal;

			if( args[ 0 ] == null )
			{
				retVal = Convert.ToInt32(0);
			}
			else
			{
				if( !( args[ 0 ] is Array args0 ) )  //most cases are expected to be not Array, so this is the first check
				{
					// Parsing as decimal first lets text with a fraction convert. For example,
					// "7.6" rounds to 8, prints as "8" and parses to int 8. "3000000000" parses as
					// a decimal but fails int.TryParse, so it yields 0 rather than overflowing.
					if( decimal.TryParse( Convert.ToString( args[ 0 ] ), out var outVal ) )
					{
						// Math.Round on decimal rounds halves to even, so 2.5 gives 2 and 3.5
						// gives 4.
						if( int.TryParse( Convert.ToString( Math.Round( outVal ) ), out var intVal ) )
							retVal = intVal;
						else
							retVal = Convert.ToInt32(0);
					}
					else
						retVal = Convert.ToInt32(0);
				}
				else
				{
					var intVals = new List<int>();
					foreach( object o in args0 )
					{
						if( decimal.TryParse( Convert.ToString( o ), out var outVal ) )
						{
							// Elements take the same decimal, round, int path as a single value,
							// and each failure adds 0 so positions stay aligned with the input
							// array.
							if( int.TryParse( Convert.ToString( Math.Round( outVal ) ), out var intVal ) )
								intVals.Add( intVal );
							else
								intVals.Add( Convert.ToInt32(0));
						}
						else
							intVals.Add( Convert.ToInt32( 0 ) );
					}
					retVal = intVals.ToArray();
				}
			}
			_expressionUtils.TraceFunctionCall( context, functionName, retVal, new object[] { args[ 0 ] } );
			return retVal;
		}

		[ Attributes.Function( "STR_EXPR_CLNG_FUNC_DESC" ) ]
		[ Attributes.FunctionParameter( "Value" ) ]
		public object CLng( IEvaluateContext context, string functionName, object[] args )
		{
			object retVal;

			if( args[ 0 ] == null )
			{
				// Zero as a long literal, so a null argument still returns an Int64 rather than an
				// Int32.
				retVal = 0L;
			}
			else
			{
				if( !( args[ 0 ] is Array args0 ) )  //most cases are expected to be not Array, so this is the first check
				{
					if( decimal.TryParse( Convert.ToString( args[ 0 ] ), out var outVal ) )
					{
						// Same round-half-to-even path as CInt but into a long, so "3000000000"
						// converts to 3000000000 instead of falling back to 0.
						if( long.TryParse( Convert.ToString( Math.Round( outVal ) ), out var intVal ) )
							retVal = intVal;
						else
							retVal = 0L;
					}
					else
						retVal = 0L;
				}
				else
				{
					var longVals = new List<long>();
					foreach( object o in args0 )
					{
						if( decimal.TryParse( Convert.ToString( o ), out var outVal ) )
						{
							if( long.TryParse( Convert.ToString( Math.Round( outVal ) ), out var intVal ) )
								longVals.Add( intVal );
							else
								longVals.Add( 0 );
						}
						else
							longVals.Add( 0 );
					}
					retVal = longVals.ToArray();
				}
			}
			_expressionUtils.TraceFunctionCall( context, functionName, retVal, new object[] { args[ 0 ] } );
			return retVal;
		}

		[ Attributes.Function( "STR_EXPR_CSTR_FUNC_DESC" ) ]
		[ Attributes.FunctionParameter( "Value" ) ]
		public object CStr( IEvaluateContext context, string functionName, object[] args )
		{
			object arg = args[ 0 ]; //keep the input argument to print it as a trace display below
			object retVal;

			if( arg == null )
			{
				// A null argument becomes an empty string rather than null.
				retVal = string.Empty;
			}
			else
			{
				if( !( arg is Array args0 ) )
				{
					retVal = Convert.ToString( arg );
				}
				else
				{
					var strVals = new List<string>();
					foreach( object o in args0 )
					{
						// Convert.ToString turns a null element into an empty string, so the
						// string array has no null entries.
						strVals.Add( Convert.ToString( o ) );
					}
					retVal = strVals.ToArray();
				}
			}
			_expressionUtils.TraceFunctionCall( context, functionName, retVal, new object[] { arg } );
			return retVal;
		}

		/// <summary>
		/// The explicit interface members pass fixed names that are only used for tracing.
		/// </summary>
		object Meldanix.Expressions.StandardFunctions.IConversionFunctions.CDate(
			IEvaluateContext context,
			object[] args )
		{
			// Each forwarded name only labels the trace; the conversion itself never reads
			// functionName.
			return this.CDate( context, "CDate", args );
		}

		object Meldanix.Expressions.StandardFunctions.IConversionFunctions.CDbl(
			IEvaluateContext context,
			object[] args )
		{
			return this.CDbl( context, "CDbl", args );
		}

		object Meldanix.Expressions.StandardFunctions.IConversionFunctions.CDec(
			IEvaluateContext context,
			object[] args )
		{
			return this.CDec( context, "CDec", args );
		}

		object Meldanix.Expressions.StandardFunctions.IConversionFunctions.CInt(
			IEvaluateContext context,
			object[] args )
		{
			return this.CInt( context, "CInt", args );
		}

		object Meldanix.Expressions.StandardFunctions.IConversionFunctions.CLng(
			IEvaluateContext context,
			object[] args )
		{
			return this.CLng( context, "CLng", args );
		}

		object Meldanix.Expressions.StandardFunctions.IConversionFunctions.CStr(
			IEvaluateContext context,
			object[] args )
		{
			return this.CStr( context, "CStr", args );
		}

		#endregion IConversionFunctions
	}
}
