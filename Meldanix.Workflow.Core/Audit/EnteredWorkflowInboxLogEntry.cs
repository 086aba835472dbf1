/*
 * Audit entry for a work item entering a workflow inbox, written at the Minimal trace level.
 */
using Meldanix.Core.Audit;
using Meldanix.Localization;

namespace Meldanix.Workflow.Core.Audit
{
    internal class EnteredWorkflowInboxLogEntry : UserEventLogEntry
    {
        public EnteredWorkflowInboxLogEntry()
        {
            Event = Events.EnteredWorkflowInbox;
            TraceLevel = AuditTraceLevel.Minimal;
        }

        protected override string FormatMessage()
        {
            if (CustomMessage.Length == 0)
            {
                // This localized message takes no arguments; caching it in CustomMessage means
                // later calls skip the lookup.
                CustomMessage = Strings.GetString("STR_RC_ENTEREDWORKFLOWINBOX", ServerLogLocale);
            }

            return CustomMessage;
        }
    }
}
