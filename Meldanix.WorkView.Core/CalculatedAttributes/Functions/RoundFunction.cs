/*
 * Rounds a number to a given count of decimal places, with midpoints going away from zero, and
 * returns a double.
 */
using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class RoundFunction : Function, ISimpleFunction
    {
        public RoundFunction(bool forValidation = false) : base(FunctionType.Round, forValidation) { }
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
            // With AwayFromZero, 2.5 at 0 places gives 3 and -2.5 gives -3; Math.Round throws for
            // a place count outside 0 to 15.
            return Math.Round(num, decimalPlace, MidpointRounding.AwayFromZero);
        }
    }
}
