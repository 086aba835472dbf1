namespace Meldanix.Entity.Common
{
    /// <summary>
    /// The kind of a validation issue; issues are counted and shown by kind.
    /// </summary>
    public enum ValidationIssueType
    {
        Error = 0,
        Warning = 1,
        ConfirmationNeeded = 2,
        NotificationWarning = 3,
        UserVisible = 4,
        Confirmation = ConfirmationNeeded
    }
}
