/*
 * Meeting states stored as numbers; 0, the default, is NotStarted and 1 is Completed.
 */
namespace Meldanix.Applications.Minutes.Common {
    public enum MeetingState {
        NotStarted = 0,
        Completed = 1,
    }
}
