/*
 * Chooses between the second and third parameters according to whether the first converts to true,
 * and returns the chosen one exactly as it was passed.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class IIFFunction : Function, ISimpleFunction
    {
        public IIFFunction(bool forValidation = false) : base(FunctionType.IIF, forValidation) { }
        public override long RequiredParameterCount => 3;
        public override object DefaultValue => "false";
        public override bool ShouldThrowContainedException => false;

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            // Both candidates are already plain values here, so only the selection happens and the
            // other parameter is discarded.
            if (EquationProcessor.ObjectToBoolean(functionParams[0]))
            {
                return functionParams[1];
            }
            else
            {
                return functionParams[2];
            }
        }
    }
}
