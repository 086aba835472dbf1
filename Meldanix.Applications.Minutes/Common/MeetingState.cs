namespace Meldanix.Applications.Minutes.Common {
    public enum MeetingState {
    }
}
