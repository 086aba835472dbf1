/*
 * Returns the decimal remainder of the first parameter divided by the second; validation mode
 * returns the int 1.
 */
using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class RemainderFunction : Function, ISimpleFunction
    {
        public RemainderFunction(bool forValidation = false) : base(FunctionType.Remainder, forValidation) { }
        public override long RequiredParameterCount => 2;
        public override object DefaultValue => 1;

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            // The divisor is converted to decimal and checked for zero before the % operator runs.
            decimal divisor = EquationProcessor.ConvertToDecimal(functionParams[1], 0.0M);
            if (divisor == 0.0M)
            {
                return new Exception("Divide by zero detected while executing Remainder function.");
            }
            // Decimal % keeps the sign of the dividend, so 7 % 3 gives 1 and -7 % 3 gives -1.
            return System.Convert.ToDecimal(functionParams[0]) % divisor;
        }
    }
}
