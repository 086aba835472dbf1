namespace Meldanix.Core.Audit;

/// <summary>
/// Entry point for writing meeting-minute history rows.
/// </summary>
public static class MinutesHistoryLogItem
{
    /// <summary>
    /// Saves/Logs a Data Minute history. Consumes the following item:
    /// <list type="bullet">
    /// <item><description><paramref name="session"/> </description></item>
    /// </list>
    /// </summary>
    /// <param name="session">The database session with which to log the History</param>
    /// <param name="meetingId">The Meeting ID</param>
    /// <param name="eventType">The Type of Event to Log</param>
    /// <param name="eventDetail">The Details of the Event Being Logged</param>
    /// <param name="ipAddress">The IP Address of the User that originated the event</param>
    public static void LogHistory(Session session, long meetingId, string eventType, string eventDetail, string ipAddress)
    {
        // Only the user and time filled in by NewEntry come from the session. The rest comes from
        // the arguments, which are stored without any checks.
        var log = AuditEntry.NewEntry<MinutesHistoryAuditEntry>(session);
        log.MeetingId = meetingId;
        log.EventType = eventType;
        log.EventDetail = eventDetail;
        log.IpAddress = ipAddress;
        log.Save();
    }
}
