/*
 * Returns the tick count of a date parameter as a decimal, where one tick is 100 nanoseconds
 * counted from DateTime.MinValue.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class TicksFunction : Function, ISimpleFunction
    {
        public TicksFunction(bool forValidation = false) : base(FunctionType.Ticks, forValidation) { }
        public override long RequiredParameterCount => 1;
        public override object DefaultValue => 1.0D;

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            // A decimal keeps every digit of the 64-bit tick count, which a double could not hold
            // exactly at this size.
            return EquationProcessor.ConvertToDecimal(EquationProcessor.ConvertToDateTime(functionParams[0]).Ticks);
        }
    }
}
