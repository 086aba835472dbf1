namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>
    /// Whether a meeting is published (its ispublished column); readers take any value above
    /// NotPublished as published.
    /// </summary>
    public enum PublishState {
        NotPublished = 0,
        Published = 1,
    }
}
