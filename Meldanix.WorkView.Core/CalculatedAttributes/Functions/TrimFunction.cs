/*
 * Removes leading and trailing white space from the string form of the first parameter and keeps
 * inner spaces, so " a b " becomes "a b".
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class TrimFunction : Function, ISimpleFunction
    {
        public TrimFunction(bool forValidation = false) : base(FunctionType.Trim, forValidation) { }
        public override long RequiredParameterCount => 1;
        public override object DefaultValue => "test";

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            // Trim with no arguments removes every Unicode white-space character, including tabs
            // and line breaks.
            return functionParams[0].ToString().Trim();
        }
    }
}
