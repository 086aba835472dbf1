/*
 * Raises the first parameter to the power of the second and returns a double, or the int 4 in
 * validation mode.
 */
using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class PowFunction : Function, ISimpleFunction
    {
        public PowFunction(bool forValidation = false) : base(FunctionType.Pow, forValidation) { }
        public override long RequiredParameterCount => 2;
        public override object DefaultValue => 4;

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            // The TryParse results are ignored, so text that is not a number becomes 0: Pow(2, 10)
            // gives 1024, Pow("abc", 2) gives 0 and Pow(2, "x") gives 1.
            double.TryParse(System.Convert.ToString(functionParams[0]), out double baseValue);
            double.TryParse(System.Convert.ToString(functionParams[1]), out double exponent);
            return Math.Pow(baseValue, exponent);
        }
    }
}
