/*
 * Lowercases the string form of the first parameter, or returns "test" in validation mode.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class LCaseFunction : Function, ISimpleFunction
    {
        public LCaseFunction(bool forValidation = false) : base(FunctionType.LCase, forValidation) { }
        public override long RequiredParameterCount => 1;
        public override object DefaultValue => "test";

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            // ToLower without arguments follows the current culture, so the result can differ by
            // locale, for example for the Turkish dotted I.
            return functionParams[0].ToString().ToLower();
        }
    }
}
