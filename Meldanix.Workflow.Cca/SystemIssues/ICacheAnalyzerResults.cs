/*
 * Analyzes one life cycle, API task, system task or system event, chosen by its long id, and
 * returns the results type for that kind. Each call takes a cancellation token so a caller can
 * stop a long analysis.
 */
namespace Meldanix.Workflow.Cca.SystemIssues;

using System.Threading;
using Meldanix.Workflow.Cca.SystemIssues.Analyers;
internal interface ICacheAnalyzerResults{
    ILifeCycleAnalyzerResults AnalyzeLifeCycle(long id, CancellationToken cancellation);
    IApiTaskAnalyzerResults AnalyzeApiTask(long id, CancellationToken cancellation);
    ISystemTaskAnalyzerResults AnalyzeSystemTask(long id, CancellationToken cancellation);
    ISystemEventAnalyzerResults AnalyzeSystemEvent(long id, CancellationToken cancellation);
}
