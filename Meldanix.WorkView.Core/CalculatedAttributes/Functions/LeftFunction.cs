/*
 * Returns the first N characters of a string, where N is the second parameter; validation mode
 * returns "test".
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class LeftFunction : Function, ISimpleFunction
    {
        public LeftFunction(bool forValidation = false) : base(FunctionType.Left, forValidation) { }
        public override long RequiredParameterCount => 2;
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
            // A count longer than the string returns the whole string, so Left("abc", 5) gives
            // "abc"; a count equal to the length goes through Substring and gives the same result.
            if (length > valueLength)
            {
                return value;
            }
            // Left("abcdef", 2) gives "ab".
            return value.Substring(0, length);
        }
    }
}
