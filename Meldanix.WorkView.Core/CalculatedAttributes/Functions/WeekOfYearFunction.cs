/*
 * Computes the week number of a date for the WVQL WeekOfYear function from three parameters (date,
 * week rule, first weekday) and returns it as a decimal.
 */
using System;
using Meldanix.WorkView.Internal;
using System.Globalization;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions;

/// <summary>
/// Class representing a WVQL WeekOfYear function 
/// </summary>
internal class WeekOfYearFunction : Function, ISimpleFunction
{
    public WeekOfYearFunction(bool forValidation = false)
        : base(FunctionType.WeekOfYear, forValidation)
    {
    }

    public override long RequiredParameterCount => 3;

    public override object DefaultValue => 1d;

    public object Execute(params object[] functionParams)
    {
        // Validation instances skip the calculation and return the placeholder 1d.
        if (ForValidation)
        {
            return DefaultValue;
        }

        // The invariant Gregorian calendar keeps results independent of server culture, so rule 1
        // with weekday 1 means FirstFullWeek starting Monday.
        var calendar = CultureInfo.InvariantCulture.Calendar;
        var calendarWeekRule = (CalendarWeekRule)EquationProcessor.ConvertToInt64(functionParams[1], 0);
        var firstDayOfWeek = (DayOfWeek)EquationProcessor.ConvertToInt64(functionParams[2], 0);
        return Convert.ToDecimal(calendar.GetWeekOfYear(EquationProcessor.ConvertToDateTime(functionParams[0]), calendarWeekRule, firstDayOfWeek));
    }
}
