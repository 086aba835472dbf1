namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum DocumentAccessibilityResult {
        DoesNotExist = 0,
        NoSecurity = 1,
        Deleted = 2,
        Success = 3,
        DocumentIsUnauthorized = 4,
        DocumentHasBeenPurged = 5,
        LegacyFormData = 6,
        DocumentHasBeenFlagged = 7,
        Available = 8,
        Accessible = 9,
        Checkedout = 10,
        DocumentDeleted = 11,
        DocumentPurged = 12,
        InsufficientRights = 13,
        Legacy = 14,
        Purged = 15,
        ReadOnly = 16,
        Unauthorized = 17,
        // The document is in workflow, so it leaves workflow before it is deleted.
        InWorkflow = 18,
    }
}
