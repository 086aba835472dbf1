/*
 * Adds to the shared analysis results the system event that was analyzed.
 */
namespace Meldanix.Workflow.Cca.SystemIssues.Analyers;

using FenteLor;

internal interface ISystemEventAnalyzerResults : IActionRuleTaskListAnalzyerResults
{
    IdAndName SystemEvent { get; }
}
