/*
 * Declares the Product function as a database aggregate with two required parameters and a default
 * of 1L, and defines no Execute of its own.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class ProductFunction : Function, IFunction
    {
        public ProductFunction(bool forValidation = false) : base(FunctionType.Product, forValidation) { }
        public override long RequiredParameterCount => 2;
        public override object DefaultValue => 1L;
        public override bool IsDBAggregate => true;
    }
}
