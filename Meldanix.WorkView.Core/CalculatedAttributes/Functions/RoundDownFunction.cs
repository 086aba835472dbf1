/*
 * Rounds a number down, toward negative infinity, to a given count of decimal places and returns a
 * decimal; validation mode returns 1.0.
 */
using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class RoundDownFunction : Function, ISimpleFunction
    {
        public RoundDownFunction(bool forValidation = false) : base(FunctionType.RoundDown, forValidation) { }
        public override long RequiredParameterCount => 2;
        public override object DefaultValue => 1.0D;

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            // The TryParse results are ignored, so text that is not a number becomes 0 for either
            // parameter.
            double.TryParse(System.Convert.ToString(functionParams[0]), out double num);
            int.TryParse(System.Convert.ToString(functionParams[1]), out int decimalPlace);
            if (decimalPlace < 0)
            {
                return new Exception("Digits parameter must be greater than or equal to zero.");
            }
            // The number is scaled, floored and scaled back: 3.146 with 2 places gives
            // floor(314.6) / 100 = 3.14, and -3.141 gives floor(-314.1) / 100 = -3.15.
            double value2 = Math.Pow(10.0D, System.Convert.ToDouble(decimalPlace));
            return System.Convert.ToDecimal(Math.Floor(System.Convert.ToDouble(num) * value2) / value2);
        }
    }
}
