using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// This function converts ticks representation of time into its equal value in seconds. Value is in milliseconds precision because of function limitations [parameters and return value type].
    /// </summary>
    internal class SecondsFromTicksFunction : Function, ISimpleFunction
    {
        public SecondsFromTicksFunction(bool forValidation = false) : base(FunctionType.SecondsFromTicks, forValidation) { }
        public override long RequiredParameterCount => 1;
        public override object DefaultValue => 1.0D;

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            // For example 15,000,000 ticks are 1.5 seconds; Convert.ToDecimal keeps at most 15
            // significant digits of the double.
            return System.Convert.ToDecimal(System.TimeSpan.FromTicks(System.Convert.ToInt64(functionParams[0])).TotalSeconds);
        }
    }
}
