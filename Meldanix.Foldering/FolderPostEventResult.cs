namespace Meldanix.Foldering
{
    /// <summary>
    /// Indicates whether or not an event was successfully posted to a folder.
    /// </summary>
    public enum FolderPostEventResult : long
    {
        /// <summary>
        /// The event was successfully posted to the folder.
        /// </summary>
        Success = 0,
        /// <summary>
        /// The folder is null.
        /// </summary>
        NullFolder = 1,
        /// <summary>
        /// The folder is not a managed folder
        /// </summary>
        NotManagedFolder = 2,
        /// <summary>
        /// The folder is on hold
        /// </summary>
        HoldenManagedFolder = 3,
        /// <summary>
        /// Failed to post event because of invalid or was in destroyed state
        /// </summary>
        InvalidManagedState = 4,
        /// <summary>
        /// The event is not valid for folder
        /// </summary>
        NoEventConfigured = 5,
        /// <summary>
        /// The event is unsuccessful as it is attempted to post on a different day
        /// </summary>
        DifferentDateNotAllowed = 6,
        EventNotFoundOnFolder = 7,
        FolderNotManaged = 8,
        FolderOnHold = 9,
        ForceInvalid = 10,
        InvalidFolder = 11,
        NonManagedFolder = 12,
        WrongFolderStatus = 13,
        // Workflow's names for the results the records module returns.
        CannotPostOnHeldFolder = FolderOnHold,
        CannotPostOnFolderWithFinalDispositionStatus = WrongFolderStatus,
        EventTypeNotFoundOnFolder = EventNotFoundOnFolder,
        NotTodayDateNotAllowed = ForceInvalid,
    }
}
