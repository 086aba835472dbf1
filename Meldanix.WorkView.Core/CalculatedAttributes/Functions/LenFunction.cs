/*
 * Returns the character count of the string form of the first parameter as an int, or 4 in
 * validation mode.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class LenFunction : Function, ISimpleFunction
    {
        public LenFunction(bool forValidation = false) : base(FunctionType.Len, forValidation) { }
        public override long RequiredParameterCount => 1;
        public override object DefaultValue => 4; 

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            // Length counts UTF-16 code units, so a character outside the Basic Multilingual Plane
            // counts as 2.
            return functionParams[0].ToString().Length;
        }
    }
}
