using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Impersonation;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Parallel.ForEach whose workers run as the Windows identity of the calling thread, so that
    /// platter paths the caller may reach stay reachable from every worker.
    /// </summary>
    internal static class ParallelWithImpersonation
    {
        internal static ParallelLoopResult ForEach<TSource>(IEnumerable<TSource> source, Action<TSource> body)
        {
            return ForEach(source, new ParallelOptions(), (item, loopState) => body(item));
        }

        internal static ParallelLoopResult ForEach<TSource>(IEnumerable<TSource> source, ParallelOptions parallelOptions, Action<TSource, ParallelLoopState> body)
        {
            WindowsIdentityImpersonationHelper identity = WindowsIdentityImpersonationHelper.Create();
            return Parallel.ForEach(source, parallelOptions, (item, loopState) =>
            {
                using (identity.Impersonate())
                {
                    body(item, loopState);
                }
            });
        }
    }
}
