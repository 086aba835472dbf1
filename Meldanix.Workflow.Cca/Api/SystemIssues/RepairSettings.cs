/*
 * Four id sets created empty behind get-only properties, so callers add ids rather than replace
 * the sets; a repeated id is stored once.
 */
namespace Meldanix.Workflow.Cca.Api.SystemIssues
{
    using System.Collections.Generic;

    public class RepairSettings
    {
        public HashSet<long> LifeCycleIds { get; } = new HashSet<long>();
        public HashSet<long> ApiTaskIds { get; } = new HashSet<long>();
        public HashSet<long> SystemTaskIds { get; } = new HashSet<long>();
        public HashSet<long> SystemEventIds { get; } = new HashSet<long>();
    }
}
