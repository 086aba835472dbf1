/*
 * Outcomes of a meeting state change; 0, the default value, is NoPermission.
 */
namespace Meldanix.Applications.Minutes.Common {
    public enum MeetingStateChangeResult {
        NoPermission = 0,
        Error = 1,
        Success = 2,
        AlreadyHasOwner = 3,
    }
}
