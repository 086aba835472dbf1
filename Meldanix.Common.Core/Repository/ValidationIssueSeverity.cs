namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// How serious a validation issue is. The members rise in seriousness, so a caller may compare
    /// them; the names that callers use for the same degree (Info and Information, Warn and
    /// Warning) take the same number.
    /// </summary>
    public enum ValidationIssueSeverity
    {
        None = 0,
        Information = 1,
        Info = Information,
        Notification = 2,
        Suggestion = 3,
        Recommendation = 4,
        Warning = 5,
        Warn = Warning,
        ConfigurationWarning = 6,
        High = 7,
        Error = 8,
        ConfigurationError = 9,
        Configuration = 10,
        Invalid = 11,
        MustFix = 12,
        Blocking = 13,
        Critical = 14,
    }
}
