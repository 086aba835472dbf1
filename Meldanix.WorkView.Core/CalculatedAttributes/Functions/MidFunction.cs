/*
 * Returns part of the first parameter, taken from a start index for a given length; validation
 * mode returns "test".
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class MidFunction : Function, ISimpleFunction
    {
        public MidFunction(bool forValidation = false) : base(FunctionType.Mid, forValidation) { }
        public override long RequiredParameterCount => 3;
        public override object DefaultValue => "test";

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            string value = functionParams[0].ToString();
            // The start index is zero-based, as Substring's is, so Mid("abcdef", 2, 3) gives
            // "cde".
            int start = EquationProcessor.ConvertToInt32(functionParams[1]);
            int length = EquationProcessor.ConvertToInt32(functionParams[2]);

            return value.Substring(start, length);
        }
    }
}
