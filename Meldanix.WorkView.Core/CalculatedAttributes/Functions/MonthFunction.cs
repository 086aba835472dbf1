/*
 * Returns the month component of a date parameter, in the range 1 to 12, as a decimal, or the
 * double 1.0 in validation mode.
 */
using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class MonthFunction : Function, ISimpleFunction
    {
        public MonthFunction(bool forValidation = false) : base(FunctionType.Month, forValidation) { }
        public override long RequiredParameterCount => 1;
        public override object DefaultValue => 1.0D;

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            // The month is one-based, so a January date gives 1 and a December date gives 12.
            DateTime dateTime = EquationProcessor.ConvertToDateTime(functionParams[0]);
            return EquationProcessor.ConvertToDecimal(dateTime.Month);
        }
    }
}
