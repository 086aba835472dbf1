/*
 * Returns the hour component of a date parameter, in the range 0 to 23, as a decimal, or the
 * double 1.0 in validation mode.
 */
using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class HourFunction : Function, ISimpleFunction
    {
        public HourFunction(bool forValidation = false) : base(FunctionType.Hour, forValidation) { }
        public override long RequiredParameterCount => 1;
        public override object DefaultValue => 1.0D;

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            // A time of 2:30 PM gives 14, and midnight gives 0.
            DateTime dateTime = EquationProcessor.ConvertToDateTime(functionParams[0]);
            return EquationProcessor.ConvertToDecimal(dateTime.Hour);
        }
    }
}
