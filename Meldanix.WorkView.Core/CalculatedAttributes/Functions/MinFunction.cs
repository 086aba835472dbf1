/*
 * Declares the Min function as a database aggregate with two required parameters and a default of
 * 1L, and defines no Execute of its own.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class MinFunction : Function, IFunction
    {
        public MinFunction(bool forValidation = false) : base(FunctionType.Min, forValidation) { }
        public override long RequiredParameterCount => 2;
        public override object DefaultValue => 1L;
        public override bool IsDBAggregate => true;
    }
}
