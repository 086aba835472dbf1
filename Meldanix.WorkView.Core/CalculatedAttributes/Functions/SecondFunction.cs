/*
 * Returns the seconds component of a date parameter, in the range 0 to 59, as a decimal, or the
 * double 1.0 in validation mode.
 */
using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class SecondFunction : Function, ISimpleFunction
    {
        public SecondFunction(bool forValidation = false) : base(FunctionType.Second, forValidation) { }
        public override long RequiredParameterCount => 1;
        public override object DefaultValue => 1.0D;

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            // A time of 10:15:42 gives 42; fractions of a second are dropped because Second is a
            // whole number.
            DateTime dateTime = EquationProcessor.ConvertToDateTime(functionParams[0]);
            return EquationProcessor.ConvertToDecimal(dateTime.Second);
        }
    }
}
