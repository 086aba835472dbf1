/*
 * Adds to the shared analysis results the API task that was analyzed.
 */
namespace Meldanix.Workflow.Cca.SystemIssues.Analyers;

using FenteLor;

internal interface IApiTaskAnalyzerResults : IActionRuleTaskListAnalzyerResults
{
    IdAndName ApiTask { get; }
}
