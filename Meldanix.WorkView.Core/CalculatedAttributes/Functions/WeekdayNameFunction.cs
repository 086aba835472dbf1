/*
 * Turns a day number into the current culture's name for that day, full or abbreviated according
 * to the second parameter. A null day number gives an empty string, and validation mode returns
 * "Thursday".
 */
using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class WeekdayNameFunction : Function, ISimpleFunction
    {
        public WeekdayNameFunction(bool forValidation = false) : base(FunctionType.WeekdayName, forValidation) { }
        public override long RequiredParameterCount => 2;
        public override object DefaultValue => "Thursday";

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            if (functionParams[0] != null)
            {
                // Numbers follow DayOfWeek, so 0 is Sunday and 4 is Thursday; GetDayName and
                // GetAbbreviatedDayName throw ArgumentOutOfRangeException for values outside 0 to
                // 6.
                int weekday = Common.OnBaseUtility.ConvertToInt32(functionParams[0]);
                // A true second parameter selects the abbreviated name, so in an English culture 4
                // gives "Thu" instead of "Thursday".
                if (EquationProcessor.ObjectToBoolean(functionParams[1]))
                {
                    return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName((DayOfWeek)weekday);
                }
                else
                {
                    return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName((DayOfWeek)weekday);
                }
            }
            else
            {
                // A null day parameter returns an empty string instead of a name.
                return "";
            }
        }
    }
}
