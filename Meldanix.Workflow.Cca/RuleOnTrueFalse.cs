/*
 * Read-only view of the task list row that holds a rule's On True or On False branch; each
 * property decodes the row's flags when it is read.
 */
using FenteLor;
using Meldanix.Workflow.Cca.Data.Flags;

namespace Meldanix.Workflow.Cca
{
    internal sealed class RuleOnTrueFalse
    {
        public long Id => _dataObject.tasklistnum;
        public string HelpText => _dataObject.helptext;
        /// <summary>
        /// Both break bits set, or neither set, reads as Never; only a single bit set on its own
        /// gives Success or Failure.
        /// </summary>
        public BreakOn BreakOn => BreakOnUtils.GetBreakOnFromFlags(_dataObject.flags);

        public long? InSystemTaskId =>
            _dataObject.scope == 0
                ? new long?(_dataObject.subscope)
                : null; // The On True/False is NOT in a system task scope

        /// <summary>
        /// Enabled is the inverse of the Disabled bit.
        /// </summary>
        public bool IsEnabled => !FlagUtils.IsFlagSet(_dataObject.flags, TaskListFlags.Disabled);
        public bool IsDebugBreakpointEnabled => FlagUtils.IsFlagSet(_dataObject.flags, TaskListFlags.Breakpoint);
        public bool IsLogExecutionEnabled => FlagUtils.IsFlagSet(_dataObject.flags, TaskListFlags.LogExecution);

        private readonly tasklist _dataObject;

        public RuleOnTrueFalse(tasklist dataObject)
        {
            _dataObject = dataObject;
        }
    }
}
