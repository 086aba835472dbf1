/*
 * Returns the last N characters of a string, where N is the second parameter; validation mode
 * returns "test".
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class RightFunction : Function, ISimpleFunction
    {
        public RightFunction(bool forValidation = false) : base(FunctionType.Right, forValidation) { }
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
            // A count longer than the string returns the whole string, so Right("abc", 5) gives
            // "abc".
            if (length > valueLength)
            {
                return value;
            }
            // The start is the length minus the count, so Right("abcdef", 2) starts at 6 - 2 = 4
            // and gives "ef".
            return value.Substring(value.Length - length);
        }
    }
}
