/*
 * Returns the zero-based position of the first occurrence of the second parameter within the
 * first, or -1 when it is absent.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class InStrFunction : Function, ISimpleFunction
    {
        public InStrFunction(bool forValidation = false) : base(FunctionType.InStr, forValidation) { }
        public override long RequiredParameterCount => 2;
        public override object DefaultValue => -1;

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            string reference = System.Convert.ToString(functionParams[0]);
            string searchString = System.Convert.ToString(functionParams[1]);
            // IndexOf with a string argument compares using the current culture; "banana" searched
            // for "an" gives 1, and an empty search string gives 0.
            return reference.IndexOf(searchString);
        }
    }
}
