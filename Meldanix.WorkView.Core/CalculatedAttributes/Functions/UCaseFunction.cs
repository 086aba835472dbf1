/*
 * Uppercases the string form of the first parameter, or returns "TEST" in validation mode.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class UCaseFunction : Function, ISimpleFunction
    {
        public UCaseFunction(bool forValidation = false) : base(FunctionType.UCase, forValidation) { }
        public override long RequiredParameterCount => 1;
        public override object DefaultValue => "TEST";

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            // ToUpper without arguments follows the current culture, so the result can differ by
            // locale, for example for the Turkish dotless i.
            return functionParams[0].ToString().ToUpper();
        }
    }
}
