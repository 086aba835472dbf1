/*
 * Returns the current local time on every call. There is no validation mode, and even the default
 * value is read from the clock each time it is accessed.
 */
using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class NowFunction : Function, ISimpleFunction
    {
        public NowFunction() : base(FunctionType.Now, false) { }

        public override object DefaultValue => DateTime.Now;

        public object Execute(params object[] functionParams)
        {
            return DateTime.Now;
        }
    }
}
