/*
 * Severities ranked from Debug 0 to Fatal 4; Information is Info's alias.
 */
namespace Meldanix.Common.Core.ChangeControl {
    public enum EventSeverity {
        Debug = 0,
        Info = 1,
        Information = Info,
        Warning = 2,
        Error = 3,
        Fatal = 4,
    }
}
