namespace Meldanix.Foldering
{
    /// <summary>
    /// Managed status of folder
    /// </summary>
    public enum FolderManagedStatus : long
    {
        /// <summary>
        /// Unknown status
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Opened folder
        /// </summary>
        Opened = 1,
        /// <summary>
        /// Closed folder
        /// </summary>
        Closed = 2,
        /// <summary>
        /// Folder declared a record
        /// </summary>
        Declared = 3,
        /// <summary>
        /// Destroyed folder
        /// </summary>
        Destroyed = 4,
        /// <summary>
        /// Truncated folder
        /// </summary>
        Truncated = 5,
        /// <summary>
        /// Purged folder
        /// </summary>
        Purged = 6,
        /// <summary>
        /// Cut off folder
        /// </summary>
        CutOff = 7,
        /// <summary>
        /// Folder that is awaiting approval
        /// </summary>
        AwaitingApproval = 8,
        /// <summary>
        /// Folder that is awaiting destruction
        /// </summary>
        AwaitingDestruction = 9,
        /// <summary>
        /// Permanent folder
        /// </summary>
        Permanent = 12,
        /// <summary>
        /// Folder that is in hold
        /// </summary>
        OnHold = int.MinValue,
        AllManagementStatuses = 13,
        Current = 14,
        DestroyPending = 15,
        Enumerated = 16,
        FullyManagedByOnBase = 17,
        HoldOptInSupported = 18,
        None = 19,
        PartiallyManagedByImagingForWindows = 20,
        PartiallyManagedByOnBase = 21,
        Purging = 22,
        Retain = 23,
        Unmanaged = 24,
        WaitingForApproval = 25,
        Destroying = AwaitingDestruction,
        Open = Opened,
        Cutoff = CutOff,
        // The managed folder hold task's further states in which no hold is placed; no caller or
        // data gives their numbers, so they take the free ones between 9 and 12.
        Complete = 10,
        ExternalTransfer = 11,
        // The Canvas keyword panel's name for a managed folder that is open to keyword changes.
        Managed = Opened,
    }
}
