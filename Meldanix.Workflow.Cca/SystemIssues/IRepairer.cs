/*
 * Each repairer works on one kind of issue through Find and Repair. Both methods take the same
 * scopes, cached analyzer results, progress sink and cancellation token, and both return a set of
 * the items they dealt with.
 */
namespace Meldanix.Workflow.Cca.SystemIssues;
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Cca.SystemIssues.Analyers;
internal interface IRepairer
{
    HashSet<ItemIdAndName> Find(
        RepairScopes scopes, 
        ICacheAnalyzerResults analyzerResults,
        IProgress<RepairProgressInfo> progress, 
        System.Threading.CancellationToken cancellation);

    /// <summary>
    /// Repair has the same signature as Find, so a caller can run either one with the same
    /// arguments.
    /// </summary>
    HashSet<ItemIdAndName> Repair(
        RepairScopes scopes,
        ICacheAnalyzerResults analyzerResults,
        IProgress<RepairProgressInfo> progress, 
        System.Threading.CancellationToken cancellation);
}
