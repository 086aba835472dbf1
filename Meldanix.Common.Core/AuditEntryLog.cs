/*
 * Plain data for one audit log entry: account, workstation, action and subaction codes, severity,
 * trace level and message text.
 */
namespace Meldanix.Common.Core
{
    public class AuditEntryLog
    {
        public long AccountID { get; set; }
        public long Action { get; set; }
        public string MessageText { get; set; }
        public long SeverityFlag { get; set; }
        public long Subaction { get; set; }
        public long TraceLevel { get; set; }
        public long WorkstationID { get; set; }
    }
}
