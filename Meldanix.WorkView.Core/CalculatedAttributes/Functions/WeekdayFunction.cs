/*
 * Returns the day of the week of a date parameter as a decimal, with Sunday as 0 and Saturday as
 * 6, or the double 1.0 in validation mode.
 */
using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class WeekdayFunction : Function, ISimpleFunction
    {
        public WeekdayFunction(bool forValidation = false) : base(FunctionType.Weekday, forValidation) { }
        public override long RequiredParameterCount => 1;
        public override object DefaultValue => 1.0D;

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            DateTime dateTime = EquationProcessor.ConvertToDateTime(functionParams[0]);
            // DayOfWeek is an enum, so converting it gives its underlying number; a Wednesday
            // gives 3.
            return System.Convert.ToDecimal(dateTime.DayOfWeek);
        }
    }
}
