/*
 * Adds to the shared analysis results the life cycle that was analyzed and its queues.
 */
namespace Meldanix.Workflow.Cca.SystemIssues.Analyers;
using FenteLor;
using System.Collections.Generic;
internal interface ILifeCycleAnalyzerResults : IActionRuleTaskListAnalzyerResults
{
    IdAndName LifeCycle { get; }
    IEnumerable<IdAndName> Queues { get; }
}
