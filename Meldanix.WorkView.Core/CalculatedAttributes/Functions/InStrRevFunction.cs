/*
 * Returns the zero-based position of the last occurrence of the second parameter within the first,
 * or -1 when it is absent.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class InStrRevFunction : Function, ISimpleFunction
    {
        public InStrRevFunction(bool forValidation = false) : base(FunctionType.InStrRev, forValidation) { }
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
            // LastIndexOf compares using the current culture; "banana" searched for "an" gives 3,
            // the start of the final match.
            return reference.LastIndexOf(searchString);
        }
    }
}
