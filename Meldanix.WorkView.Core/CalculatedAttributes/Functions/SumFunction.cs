using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Declares the Sum function as a database aggregate with two required parameters and a default
    /// of 1L, and defines no Execute of its own.
    /// </summary>
    internal class SumFunction : Function, IFunction
    {
        public SumFunction(bool forValidation = false) : base(FunctionType.Sum, forValidation) { }
        public override long RequiredParameterCount => 2;
        public override object DefaultValue => 1L;
        public override bool IsDBAggregate => true;
    }
}
