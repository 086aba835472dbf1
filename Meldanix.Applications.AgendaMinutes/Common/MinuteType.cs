namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>
    /// The kind of a minute entry: an overall minute of an item or an action taken on it. No source
    /// gives the numbers of Overall and Action, so they follow None.
    /// </summary>
    public enum MinuteType {
        None = 0,
        Overall = 1,
        Action = 2,
    }
}
