/*
 * Rounds a number up, toward positive infinity, to a given count of decimal places and returns a
 * decimal; validation mode returns 1.0.
 */
using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class RoundUpFunction : Function, ISimpleFunction
    {
        public RoundUpFunction(bool forValidation = false) : base(FunctionType.RoundUp, forValidation) { }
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
            double.TryParse(System.Convert.ToString(functionParams[0]), out double number);
            int.TryParse(System.Convert.ToString(functionParams[1]), out int decimalPlace);
            if (decimalPlace < 0)
            {
                return new Exception("Digits parameter must be greater than or equal to zero.");
            }
            // The number is first truncated to one extra decimal place and then ceiled at the
            // requested precision: 1.2345 with 2 places truncates to 1.234, and ceiling(123.4) /
            // 100 gives 1.24. For -1.2345 the result is ceiling(-123.4) / 100 = -1.23.
            double value = Math.Pow(10.0D, System.Convert.ToDouble(decimalPlace + 1));
            double truncated = Math.Truncate(number * value) / value;
            double value2 = Math.Pow(10.0D, System.Convert.ToDouble(decimalPlace));
            return System.Convert.ToDecimal(Math.Ceiling(System.Convert.ToDouble(truncated) * value2) / value2);
        }
    }
}
