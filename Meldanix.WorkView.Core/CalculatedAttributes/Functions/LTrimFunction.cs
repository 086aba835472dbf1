/*
 * Removes leading white space from the string form of the first parameter and keeps trailing white
 * space, so "  ab " becomes "ab ".
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class LTrimFunction : Function, ISimpleFunction
    {
        public LTrimFunction(bool forValidation = false) : base(FunctionType.LTrim, forValidation) { }
        public override long RequiredParameterCount => 1;
        public override object DefaultValue => "test";

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            // TrimStart with no arguments removes every Unicode white-space character, including
            // tabs and line breaks.
            return functionParams[0].ToString().TrimStart();
        }
    }
}
