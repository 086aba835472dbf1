/*
 * Adds to the shared analysis results the system task that was analyzed.
 */
namespace Meldanix.Workflow.Cca.SystemIssues.Analyers;

using FenteLor;

internal interface ISystemTaskAnalyzerResults : IActionRuleTaskListAnalzyerResults 
{
    IdAndName SystemTask { get; }
}
