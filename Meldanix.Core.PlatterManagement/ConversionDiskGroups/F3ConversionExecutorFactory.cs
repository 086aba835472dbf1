/*
 * Hands out one conversion executor. The Lazy creates it on the first GetF3ConversionExecutor call
 * and returns the same instance on every later call.
 */
using System;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3ConversionExecutorFactory : IF3ConversionExecutorFactory
    {
        private readonly Lazy<IF3ConversionExecutor> _f3ConversionExecutor;

        public F3ConversionExecutorFactory(Lazy<IF3ConversionExecutor> f3ConversionExecutor)
        {
            _f3ConversionExecutor = f3ConversionExecutor;
        }

        public virtual IF3ConversionExecutor GetF3ConversionExecutor()
        {
            return _f3ConversionExecutor.Value;
        }
    }
}
