/*
 * Runs the system-issues check in repair mode by filling in the hooks of the finder base class.
 * The settings go to the base constructor, the run step passes its scopes, cache, progress and
 * cancellation to the repairer's Repair and returns the item set it gives back, and report writing
 * goes to the generator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca.SystemIssues
{
    internal sealed class SystemIssuesRepairer : SystemIssuesFinder
    {
        public SystemIssuesRepairer(SystemIssuesRepairerSettings settings) : base(settings)
        {
        }

        protected override HashSet<ItemIdAndName> RunCore(
            IRepairer repairer,
            RepairScopes scopes,
            ICacheAnalyzerResults cache,
            IProgress<RepairProgressInfo> progress,
            CancellationToken cancellation)
        {
            return repairer.Repair(scopes, cache, progress, cancellation);
        }

        protected override void EnrichResults(SystemIssuesRepairerResults results)
        {
            // Marks the results as coming from a repair run, not a find-only pass.
            results.FindOnly = false;
        }

        protected override void WriteReportCore(IReportGenerator generator, TextWriter writer)
        {
            generator.WriteReport(writer);
        }
    }
}
