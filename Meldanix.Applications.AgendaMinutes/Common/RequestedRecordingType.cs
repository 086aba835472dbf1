/*
 * Recording requested for a meeting: both, video only, none, or not enabled.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum RequestedRecordingType {
        Both = 0,
        Video = 1,
        None = 2,
        NotEnabled = 3,
    }
}
