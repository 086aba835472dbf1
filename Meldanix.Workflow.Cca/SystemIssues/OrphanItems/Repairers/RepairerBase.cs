/*
 * Common abstract base for the orphan repairers. Find and Repair both take the same scopes,
 * analyzer results, progress sink and cancellation token, and both return the affected items as a
 * set.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Meldanix.Workflow.Cca.SystemIssues.OrphanItems.Repairers
{
    internal abstract class RepairerBase : IRepairer
    {
        public abstract HashSet<ItemIdAndName> Find(RepairScopes scopes, ICacheAnalyzerResults analyzerResults, IProgress<RepairProgressInfo> progress, CancellationToken cancellation);
        public abstract HashSet<ItemIdAndName> Repair(RepairScopes scopes, ICacheAnalyzerResults analyzerResults, IProgress<RepairProgressInfo> progress, CancellationToken cancellation);
    }
}
