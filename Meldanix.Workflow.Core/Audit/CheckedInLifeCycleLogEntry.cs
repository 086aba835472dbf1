/*
 * Audit entry for a user checking in a life cycle, written at the Minimal trace level with its
 * event code set in the constructor.
 */
using Meldanix.Localization;

namespace Meldanix.Workflow.Core.Audit
{
    internal class CheckedInLifeCycleLogEntry : UserEventLogEntry
    {
        public CheckedInLifeCycleLogEntry()
        {
            Event = Events.CheckedInLifeCycle;
            TraceLevel = Meldanix.Core.Audit.AuditTraceLevel.Minimal;
        }

        protected override string FormatMessage()
        {
            if (CustomMessage.Length == 0)
            {
                // Stored back into CustomMessage, so the localized text with LifeCycleID is built
                // once and reused on later calls.
                CustomMessage = Strings.GetString("STR_RC_CHECKED_IN_LIFECYCLE", ServerLogLocale, LifeCycleID);
            }

            return CustomMessage;
        }
    }
}
