/*
 * Implements the expression evaluator's date and time functions. Each public method takes an
 * evaluation context, a function name used for tracing, and a raw argument array. It unwraps each
 * argument through the injected utility object, converts it, computes a result, traces the call
 * and returns the result boxed as object. Most functions that take a date parse it through
 * TryConvertToDateTime and, when that fails, trace a message and return null instead of throwing,
 * while their integer arguments go through Convert.ToInt32 and can throw. The explicit
 * IDateTimeFunctions members at the end forward to the public methods, passing the interface
 * member name as the function name.
 */
using System;
using System.Globalization;
using Meldanix.Expressions.Attributes;
using Meldanix.Expressions.StandardFunctions;

using StringResources = Meldanix.Expressions.Core.Properties.Resources;

namespace Meldanix.Expressions.Core.StandardFunctions
{
    /// <summary>
    /// Contains standard functions for date/time.
    /// </summary>
    internal class DateTimeFunctions : IDateTimeFunctions
    {
        /// <summary>
        /// Utility object shared by every function here for unwrapping arguments, converting to
        /// boolean and writing trace output; it is the class's only state and is set once in the
        /// constructor.
        /// </summary>
        private readonly IExpressionUtilsInternal _expressionUtils;

        /// <summary>
        /// Requires a non-null utility object; the guard rejects null here so that no function call
        /// later fails on a missing dependency.
        /// </summary>
        public DateTimeFunctions( IExpressionUtilsInternal expressionUtils )
        {
            Guard.VerifyArgumentNotNull( expressionUtils, nameof( expressionUtils ) );
            _expressionUtils = expressionUtils;
        }
        
        #region IDateTimeFunctions Members

        /// <summary>
        /// The Function attribute receives the resource key's name through nameof rather than the
        /// description text itself, and the FunctionParameter attributes list the argument names in
        /// the same order the method reads args.
        /// </summary>
        [Function(nameof(StringResources.STR_EXPR_ADDDAYS_FUNC_DESC) )]
        [FunctionParameter( "Date" )]
        [FunctionParameter( "Days" )]
        public object AddDays( IEvaluateContext context, string functionName, object[] args )
        {
            // args is indexed directly, so a call with fewer than two arguments throws
            // IndexOutOfRangeException rather than taking the invalid-date path below.
            object dateParam = _expressionUtils.HandleArrayValue( args[ 0 ] );
            // Convert.ToInt32 turns null into 0 and rounds fractional values to the nearest even
            // integer, so 2.5 becomes 2 and 3.5 becomes 4; a non-numeric string throws
            // FormatException, which is not caught here, unlike an unparsable date.
            int intParam = Convert.ToInt32( _expressionUtils.HandleArrayValue( args[ 1 ] ) );
            // A DateTime value is used as is; anything else is converted to a string and parsed
            // with the current culture, and a failure is traced and yields null instead of an
            // exception.
            if( TryConvertToDateTime( dateParam, out DateTime tmpDate ) == false )
            {
                _expressionUtils.TraceFunctionCallWithMessage( context, functionName,
                    @"function was passed an invalid date",
                    null, dateParam, intParam );
                return null;
            }
            // A result outside the range DateTime can represent makes AddDays throw
            // ArgumentOutOfRangeException, which propagates to the caller; a negative count moves
            // the date backwards.
            object returnVal = tmpDate.AddDays( intParam );
            _expressionUtils.TraceFunctionCall( context, functionName, returnVal, dateParam, intParam );
            return returnVal;
        }

        [Function( nameof(StringResources.STR_EXPR_ADDHOURS_FUNC_DESC) )]
        [FunctionParameter( "Date" )]
        [FunctionParameter( "Hours" )]
        public object AddHours( IEvaluateContext context, string functionName, object[] args )
        {
            // Same argument handling as AddDays, so missing arguments and non-numeric hour counts
            // throw instead of returning null.
            object dateParam = _expressionUtils.HandleArrayValue( args[ 0 ] );
            int intParam = Convert.ToInt32( _expressionUtils.HandleArrayValue( args[ 1 ] ) );
            if( TryConvertToDateTime( dateParam, out DateTime tmpDate ) == false )
            {
                _expressionUtils.TraceFunctionCallWithMessage( context, functionName,
                    @"function was passed an invalid date/time",
                    null, dateParam, intParam );
                return null;
            }
            object returnVal = tmpDate.AddHours( intParam );
            _expressionUtils.TraceFunctionCall( context, functionName, returnVal, dateParam, intParam );
            return returnVal;
        }

        [Function( nameof( StringResources.STR_EXPR_ADDMINUTES_FUNC_DESC ) )]
        [FunctionParameter( "Date" )]
        [FunctionParameter( "Minutes" )]
        public object AddMinutes( IEvaluateContext context, string functionName, object[] args )
        {
            object dateParam = _expressionUtils.HandleArrayValue( args[ 0 ] );
            int intParam = Convert.ToInt32( _expressionUtils.HandleArrayValue( args[ 1 ] ) );
            if( TryConvertToDateTime( dateParam, out DateTime tmpDate ) == false )
            {
                _expressionUtils.TraceFunctionCall( context, functionName, @"function was passed an invalid date/time",
                    null, dateParam, intParam );
                return null;
            }
            // The time of day carries over, so adding 90 minutes to a value at 23:00 lands at
            // 00:30 on the next day.
            object returnVal = tmpDate.AddMinutes( intParam );
            _expressionUtils.TraceFunctionCall( context, functionName, returnVal, dateParam, intParam );
            return returnVal;
        }
        
        [Function( nameof( StringResources.STR_EXPR_ADDMONTHS_FUNC_DESC ) )]
        [FunctionParameter( "Date" )]
        [FunctionParameter( "Months" )]
        public object AddMonths( IEvaluateContext context, string functionName, object[] args )
        {
            object dateParam = _expressionUtils.HandleArrayValue( args[ 0 ] );
            int intParam = Convert.ToInt32( _expressionUtils.HandleArrayValue( args[ 1 ] ) );
            if( TryConvertToDateTime( dateParam, out DateTime tmpDate ) == false )
            {
                _expressionUtils.TraceFunctionCallWithMessage( context, functionName, @"function was passed an invalid date",
                    null, dateParam, intParam );
                return null;
            }
            // AddMonths clamps the day to the length of the target month, so the 31st of a month
            // plus one month into a 30-day month gives the 30th, and adding the month back does
            // not restore the 31st.
            object returnVal = tmpDate.AddMonths( intParam );
            _expressionUtils.TraceFunctionCall( context, functionName, returnVal, dateParam, intParam );
            return returnVal;
        }

        [Function( nameof( StringResources.STR_EXPR_ADDSECONDS_FUNC_DESC ) )]
        [FunctionParameter( "Date" )]
        [FunctionParameter( "Seconds" )]
        public object AddSeconds( IEvaluateContext context, string functionName, object[] args )
        {
            object dateParam = _expressionUtils.HandleArrayValue( args[ 0 ] );
            int intParam = Convert.ToInt32( _expressionUtils.HandleArrayValue( args[ 1 ] ) );
            if( TryConvertToDateTime( dateParam, out DateTime tmpDate ) == false )
            {
                _expressionUtils.TraceFunctionCallWithMessage( context, functionName, @"function was passed an invalid date/time",
                    null, dateParam, intParam );
                return null;
            }
            object returnVal = tmpDate.AddSeconds( intParam );
            _expressionUtils.TraceFunctionCall( context, functionName, returnVal, dateParam, intParam );
            return returnVal;
        }

        [Function( nameof( StringResources.STR_EXPR_ADDYEARS_FUNC_DESC ) )]
        [FunctionParameter( "Date" )]
        [FunctionParameter( "Years" )]
        public object AddYears( IEvaluateContext context, string functionName, object[] args )
        {
            object dateParam = _expressionUtils.HandleArrayValue( args[ 0 ] );
            int intParam = Convert.ToInt32( _expressionUtils.HandleArrayValue( args[ 1 ] ) );
            if( TryConvertToDateTime( dateParam, out DateTime tmpDate ) == false )
            {
                _expressionUtils.TraceFunctionCallWithMessage( context, functionName, @"function was passed an invalid date",
                    null, dateParam, intParam );
                return null;
            }
            // A leap day moved by a number of years that lands on a non-leap year becomes the 28th
            // of February, following the same clamping as AddMonths.
            object returnVal = tmpDate.AddYears( intParam );
            _expressionUtils.TraceFunctionCall( context, functionName, returnVal, dateParam, intParam );
            return returnVal;
        }

        [Function( nameof( StringResources.STR_EXPR_DATE_FUNC_DESC ) )]
        [FunctionParameter( "Year" )]
        [FunctionParameter( "Month" )]
        [FunctionParameter( "Day" )]
        public object Date( IEvaluateContext context, string functionName, object[] args )
        {
            // In validation mode no arguments are read or converted and nothing is traced; a
            // DateTime placeholder is returned so that checking an expression never fails on
            // argument values that only exist at run time.
            if( context.Mode == EvaluatorMode.Validation )
                return DateTime.MinValue;

            int year = Convert.ToInt32( _expressionUtils.HandleArrayValue( args[ 0 ] ) );
            int month = Convert.ToInt32( _expressionUtils.HandleArrayValue( args[ 1 ] ) );
            int day = Convert.ToInt32( _expressionUtils.HandleArrayValue( args[ 2 ] ) );
            // The DateTime constructor throws ArgumentOutOfRangeException for an impossible
            // combination such as month 13 or day 31 in a 30-day month, so invalid parts surface
            // as an exception, not as null; the result is midnight with an unspecified Kind.
            object returnVal = new DateTime( year, month, day );
            _expressionUtils.TraceFunctionCall( context, functionName, returnVal, year, month, day );
            return returnVal;
        }

        [Function( nameof( StringResources.STR_EXPR_DAY_FUNC_DESC ) )]
        [FunctionParameter( "Date" )]
        public object Day( IEvaluateContext context, string functionName, object[] args )
        {
            object dateParam = _expressionUtils.HandleArrayValue( args[ 0 ] );
            if( TryConvertToDateTime( dateParam, out DateTime tmpDate ) == false )
            {
                _expressionUtils.TraceFunctionCall( context, functionName, @"function was passed an invalid date", null, dateParam );
                return null;
            }
            // Day of the month, from 1 to 31; any time part of the input is ignored.
            object returnVal = tmpDate.Day;
            _expressionUtils.TraceFunctionCall( context, functionName, returnVal, dateParam );
            return returnVal;
        }

        [Function( nameof( StringResources.STR_EXPR_DAYSDIFF_FUNC_DESC ) )]
        [FunctionParameter( "StartDate" )]
        [FunctionParameter( "EndDate" )]
        public object DaysDiff( IEvaluateContext context, string functionName, object[] args )
        {
            object dateParam1 = _expressionUtils.HandleArrayValue( args[ 0 ] );
            object dateParam2 = _expressionUtils.HandleArrayValue( args[ 1 ] );

            // Both dates must parse; if either fails, the call is traced once with both raw values
            // and returns null.
            if( ( TryConvertToDateTime( dateParam1, out DateTime tmpDate1 ) == false ) ||
                ( TryConvertToDateTime( dateParam2, out DateTime tmpDate2 ) == false ) )
            {
                _expressionUtils.TraceFunctionCallWithMessage( context, functionName, @"function was passed an invalid date",
                    null, dateParam1, dateParam2 );
                return null;
            }

            // Taking .Date of both values drops their times before subtracting, so only calendar
            // days count: an end at 01:00 of the next day after a start at 23:00 gives a
            // difference of 1, not 0.
            int diffDays = (int) (tmpDate2.Date - tmpDate1.Date).TotalDays;
            // The count includes both ends and keeps the sign of the direction: the same day gives
            // 1, an end one day after the start gives 2, and an end one day before the start gives
            // -2, so a result of 0 never occurs.
            object returnVal = ( diffDays >= 0 ) ? ( diffDays + 1 ) : ( diffDays - 1 );
            _expressionUtils.TraceFunctionCall( context, functionName, returnVal, dateParam1, dateParam2 );
            return returnVal;
        }

        [Function( nameof( StringResources.STR_EXPR_FORMAT_FUNC_DESC ) )]
        [FunctionParameter( "Expression" )]
        [FunctionParameter( "Format" )]
        public object FormatDateTime( IEvaluateContext context, string functionName, object[] args )
        {
            object dateParam = _expressionUtils.HandleArrayValue( args[ 0 ] );
            string formatParam = Convert.ToString( _expressionUtils.HandleArrayValue( args[ 1 ] ) );
            DateTime dt;
            // Only a boxed DateTime takes this branch, which includes a non-null nullable DateTime
            // since it boxes to DateTime; any other value goes through string parsing.
            if( (dateParam != null) && (dateParam.GetType() == typeof(DateTime)) )
            {
                dt = (DateTime) dateParam;
            }
            else
            {
                // Parsing uses the current culture, so the same text can produce different dates,
                // or fail, depending on the culture of the thread that evaluates the expression.
                if( DateTime.TryParse( Convert.ToString( dateParam ), out dt ) == false )
                {
                    context.Trace.Write( "FormatDateTime - unable to convert value '{value}' to a valid date/time" );
                    // Unlike the other functions, an unparsable input returns its own string form
                    // instead of null, so the expression still yields text; this path writes to
                    // the context trace directly rather than through the utility tracing.
                    return Convert.ToString( dateParam );
                }
            }
            // Formatting uses the current culture, and a format string DateTime does not recognise
            // throws FormatException, which is not caught here.
            object returnVal = dt.ToString( formatParam );
            _expressionUtils.TraceFunctionCall( context, functionName, returnVal, dateParam, formatParam );
            return returnVal;
        }

        [Function( nameof( StringResources.STR_EXPR_HOUR_FUNC_DESC ) )]
        [FunctionParameter( "Date" )]
        public object Hour( IEvaluateContext context, string functionName, object[] args )
        {
            object dateParam = _expressionUtils.HandleArrayValue( args[ 0 ] );
            if( TryConvertToDateTime( dateParam, out DateTime tmpDate ) == false )
            {
                _expressionUtils.TraceFunctionCall( context, functionName, @"function was passed an invalid date/time", null, dateParam );
                return null;
            }
            // Hour in 24-hour form, from 0 to 23.
            object returnVal = tmpDate.Hour;
            _expressionUtils.TraceFunctionCall( context, functionName, returnVal, dateParam );
            return returnVal;
        }

        [Function( nameof( StringResources.STR_EXPR_MINUTE_FUNC_DESC ) )]
        [FunctionParameter( "Date" )]
        public object Minute( IEvaluateContext context, string functionName, object[] args )
        {
            object dateParam = _expressionUtils.HandleArrayValue( args[ 0 ] );
            if( TryConvertToDateTime( dateParam, out DateTime tmpDate ) == false )
            {
                _expressionUtils.TraceFunctionCallWithMessage( context, functionName, @"function was passed an invalid date/time", null, dateParam );
                return null;
            }
            object returnVal = tmpDate.Minute;
            _expressionUtils.TraceFunctionCall( context, functionName, returnVal, dateParam );
            return returnVal;
        }

        [Function( nameof( StringResources.STR_EXPR_MONTH_FUNC_DESC ) )]
        [FunctionParameter( "Date" )]
        public object Month( IEvaluateContext context, string functionName, object[] args )
        {
            object dateParam = _expressionUtils.HandleArrayValue( args[ 0 ] );
            if( TryConvertToDateTime( dateParam, out DateTime tmpDate ) == false )
            {
                // A failed parse is traced and returns null, the same as the other single-date
                // accessors.
                _expressionUtils.TraceFunctionCall( context, functionName, $@"function was passed an invalid date", null, dateParam );
                return null;
            }
            object returnVal = tmpDate.Month;
            _expressionUtils.TraceFunctionCall( context, functionName, returnVal, dateParam );
            return returnVal;
        }

        [Function( nameof( StringResources.STR_EXPR_NOW_FUNC_DESC ) )]
        public object Now( IEvaluateContext context, string functionName, object[] args )
        {
            object returnVal;
            // When the context carries a test context, its fixed value is returned instead of the
            // system clock, so expressions that use Now give repeatable results; otherwise the
            // local time is read on every call.
            INUnitTestContext nUnitTestContext = context.GetContext<INUnitTestContext>();
            if( null == nUnitTestContext )
                 returnVal = DateTime.Now;
            else returnVal = nUnitTestContext.NowFunctionReturnValue;
            // Now takes no arguments, so only the result is traced.
            _expressionUtils.TraceFunctionCall( context, functionName, returnVal );
            return returnVal;
        }

        [Function( nameof( StringResources.STR_EXPR_SECOND_FUNC_DESC ) )]
        [FunctionParameter( "Date" )]
        public object Second( IEvaluateContext context, string functionName, object[] args )
        {
            object dateParam = _expressionUtils.HandleArrayValue( args[ 0 ] );
            if( TryConvertToDateTime( dateParam, out DateTime tmpDate ) == false )
            {
                _expressionUtils.TraceFunctionCallWithMessage( context, functionName, @"function was passed an invalid date/time", null, dateParam );
                return null;
            }
            object returnVal = tmpDate.Second;
            _expressionUtils.TraceFunctionCall( context, functionName, returnVal, dateParam );
            return returnVal;
        }

        [Function( nameof( StringResources.STR_EXPR_WEEKDAY_FUNC_DESC ) )]
        [FunctionParameter( "Date" )]
        public object Weekday( IEvaluateContext context, string functionName, object[] args )
        {
            object dateParam = _expressionUtils.HandleArrayValue( args[ 0 ] );
            if( TryConvertToDateTime( dateParam, out DateTime tmpDate ) == false )
            {
                _expressionUtils.TraceFunctionCallWithMessage( context, functionName, @"function was passed an invalid date/time", null, dateParam );
                return null;
            }
            // DayOfWeek is converted to its integer value, which numbers the days from Sunday as 0
            // to Saturday as 6.
            object returnVal = (int) tmpDate.DayOfWeek;
            _expressionUtils.TraceFunctionCall( context, functionName, returnVal, dateParam );
            return returnVal;
        }

        [Function( nameof( StringResources.STR_EXPR_WEEKDAYNAME_FUNC_DESC ) )]
        [FunctionParameter( "DayOfWeek" )]
        [FunctionParameter( "Abbreviate" )]
        public object WeekdayName( IEvaluateContext context, string functionName, object[] args )
        {
            // A null first argument converts to 0 here, which would otherwise be read as Sunday;
            // the check on the raw argument below is what tells the two cases apart.
            int dowInt = Convert.ToInt32( _expressionUtils.HandleArrayValue( args[ 0 ] ) );
            // The abbreviation flag goes through the utility conversion with the context rather
            // than Convert.ToBoolean, so its accepted forms are whatever that conversion allows.
            bool abbrBool = _expressionUtils.ConvertToBoolean( context, _expressionUtils.HandleArrayValue( args[ 1 ] ) );
            string strRet = null;
            // The raw argument is tested rather than dowInt, so a null day yields a null result,
            // which is still traced with a day value of 0.
            if( args[ 0 ] != null )
            {
                if( abbrBool )
                {
                    // The integer is cast to DayOfWeek without a range check; DateTimeFormatInfo
                    // throws ArgumentOutOfRangeException for values outside 0 to 6, and names come
                    // from the current culture, so 1 gives Monday only in English-language
                    // cultures.
                    strRet = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName( (DayOfWeek) dowInt );
                }
                else
                {
                    strRet = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName( (DayOfWeek) dowInt );
                }
            }
            _expressionUtils.TraceFunctionCall( context, functionName, strRet, dowInt, abbrBool );
            return strRet;
        }

        [Function( nameof( StringResources.STR_EXPR_YEAR_FUNC_DESC ) )]
        [FunctionParameter( "Date" )]
        public object Year( IEvaluateContext context, string functionName, object[] args )
        {
            object dateParam = _expressionUtils.HandleArrayValue( args[ 0 ] );
            if( TryConvertToDateTime( dateParam, out DateTime tmpDate ) == false )
            {
                _expressionUtils.TraceFunctionCall( context, functionName, $@"function was passed an invalid date", null, dateParam );
                return null;
            }
            object returnVal = tmpDate.Year;
            _expressionUtils.TraceFunctionCall( context, functionName, returnVal, dateParam );
            return returnVal;
        }

        /// <summary>
        /// Shared by every function that reads a date except FormatDateTime, which repeats the
        /// logic inline because it needs its own fallback on failure.
        /// </summary>
        private static bool TryConvertToDateTime(object val, out DateTime dateTime)
        {
            // The is test matches any boxed DateTime without unboxing twice; every other value,
            // including numbers and null, falls through to text parsing.
            if (!(val is DateTime))
            {
                // A null value fails to parse and returns false; TryParse also sets dateTime to
                // its default value on failure, which satisfies the out parameter on that path.
                return DateTime.TryParse(Convert.ToString(val), out dateTime);
            }

            dateTime = (DateTime)val;
            return true;
        }

        #endregion

        /// <summary>
        /// The explicit interface members take no function name, so each supplies its own member
        /// name through nameof; tracing therefore shows the interface name when code calls these
        /// functions directly rather than through the evaluator.
        /// </summary>
        object IDateTimeFunctions.AddDays( IEvaluateContext context, object[] args )
        {
            return AddDays( context, nameof(IDateTimeFunctions.AddDays), args );
        }

        object IDateTimeFunctions.AddHours( IEvaluateContext context, object[] args )
        {
            return AddHours( context, nameof( IDateTimeFunctions.AddHours ), args );
        }

        object IDateTimeFunctions.AddMinutes( IEvaluateContext context, object[] args )
        {
            return AddMinutes( context, nameof( IDateTimeFunctions.AddMinutes ), args );
        }

        object IDateTimeFunctions.AddMonths( IEvaluateContext context, object[] args )
        {
            return AddMonths( context, nameof( IDateTimeFunctions.AddMonths ), args );
        }

        object IDateTimeFunctions.AddSeconds( IEvaluateContext context, object[] args )
        {
            return AddSeconds( context, nameof( IDateTimeFunctions.AddSeconds ), args );
        }

        object IDateTimeFunctions.AddYears( IEvaluateContext context, object[] args )
        {
            return AddYears( context, nameof( IDateTimeFunctions.AddYears ), args );
        }

        object IDateTimeFunctions.Date( IEvaluateContext context, object[] args )
        {
            return Date( context, nameof( IDateTimeFunctions.Date ), args );
        }

        object IDateTimeFunctions.Day( IEvaluateContext context, object[] args )
        {
            return Day( context, nameof( IDateTimeFunctions.Day ), args );
        }

        object IDateTimeFunctions.DaysDiff( IEvaluateContext context, object[] args )
        {
            return DaysDiff( context, nameof( IDateTimeFunctions.DaysDiff ), args );
        }

        object IDateTimeFunctions.FormatDateTime( IEvaluateContext context, object[] args )
        {
            return FormatDateTime( context, nameof( IDateTimeFunctions.FormatDateTime ), args );
        }

        object IDateTimeFunctions.Hour( IEvaluateContext context, object[] args )
        {
            return Hour( context, nameof( IDateTimeFunctions.Hour ), args );
        }

        object IDateTimeFunctions.Minute( IEvaluateContext context, object[] args )
        {
            return Minute( context, nameof( IDateTimeFunctions.Minute ), args );
        }

        object IDateTimeFunctions.Month( IEvaluateContext context, object[] args )
        {
            return Month( context, nameof( IDateTimeFunctions.Month ), args );
        }

        /// <summary>
        /// Forwards with the args array unchanged even though Now never reads it, so the array may
        /// be empty.
        /// </summary>
        object IDateTimeFunctions.Now( IEvaluateContext context, object[] args )
        {
            return Now( context, nameof( IDateTimeFunctions.Now ), args );
        }

        object IDateTimeFunctions.Second( IEvaluateContext context, object[] args )
        {
            return Second( context, nameof( IDateTimeFunctions.Second ), args );
        }

        object IDateTimeFunctions.Weekday( IEvaluateContext context, object[] args )
        {
            return Weekday( context, nameof( IDateTimeFunctions.Weekday ), args );
        }

        /// <summary>
        /// Forwards to WeekdayName, which reads both arguments before checking the first, so
        /// callers must still pass two entries even when the day is null.
        /// </summary>
        object IDateTimeFunctions.WeekdayName( IEvaluateContext context, object[] args )
        {
            return WeekdayName( context, nameof( IDateTimeFunctions.WeekdayName ), args );
        }

        object IDateTimeFunctions.Year( IEvaluateContext context, object[] args )
        {
            return Year( context, nameof( IDateTimeFunctions.Year ), args );
        }
    }
}
