/*
 * Always yields null, both from Execute and as its default value, and its constructor always turns
 * validation mode off.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class NullValueFunction : Function, ISimpleFunction
    {
        public NullValueFunction() : base(FunctionType.NullValue, false) { }

        public override object DefaultValue => null;

        public object Execute(params object[] functionParams)
        {
            return null;
        }
    }
}
