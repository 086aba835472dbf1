/*
 * Removes trailing white space from the string form of the first parameter and keeps leading white
 * space, so " ab  " becomes " ab".
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class RTrimFunction : Function, ISimpleFunction
    {
        public RTrimFunction(bool forValidation = false) : base(FunctionType.RTrim, forValidation) { }
        public override long RequiredParameterCount => 1;
        public override object DefaultValue => "test";

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            // TrimEnd with no arguments removes every Unicode white-space character, including
            // tabs and line breaks.
            return functionParams[0].ToString().TrimEnd();
        }
    }
}
