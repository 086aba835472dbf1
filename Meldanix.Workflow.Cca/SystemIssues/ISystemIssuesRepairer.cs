/*
 * Runs the repairs for the chosen category ids over the given scopes. It reports progress, accepts
 * a cancellation token and returns a results object.
 */
namespace Meldanix.Workflow.Cca.SystemIssues;
using System;
using System.Collections.Generic;

internal interface ISystemIssuesRepairer
{
    SystemIssuesRepairerResults Run(
            IEnumerable<string> categoryIds,
            RepairScopes scopes,
            IProgress<RepairProgressInfo> progress,
            System.Threading.CancellationToken cancellation);
}
