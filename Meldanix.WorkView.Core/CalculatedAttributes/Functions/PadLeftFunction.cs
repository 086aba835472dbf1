/*
 * Left-pads a string to a target length using the first character of the third parameter;
 * validation mode returns "test".
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class PadLeftFunction : Function, ISimpleFunction
    {
        public PadLeftFunction(bool forValidation = false) : base(FunctionType.PadLeft, forValidation) { }
        public override long RequiredParameterCount => 3;
        public override object DefaultValue => "test";

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            string value = functionParams[0].ToString();
            int valueLength = value.Length;
            int length = EquationProcessor.ConvertToInt32(functionParams[1]);
            // A target no longer than the string returns the string unchanged, so PadLeft("abc",
            // 2, "0") gives "abc".
            if (length <= valueLength)
            {
                return value;
            }
            // Only the first character of the pad parameter is used, so PadLeft("7", 3, "0x")
            // gives "007".
            return value.PadLeft(length, functionParams[2].ToString()[0]);
        }
    }
}
