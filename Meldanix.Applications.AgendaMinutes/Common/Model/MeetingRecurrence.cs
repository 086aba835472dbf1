namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>The unit a meeting series steps in.</summary>
    public enum MeetingRecurrence {
        Daily = 0,
        Weekly = 1,
        Monthly = 2,
        Yearly = 3,
    }
}
