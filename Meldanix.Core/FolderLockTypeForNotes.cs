namespace Meldanix.Core
{
    /// <summary>
    /// Why notes of a folder note type can or cannot be changed on a folder (see
    /// <see cref="FolderNoteType.GetLockType"/>).
    /// </summary>
    public enum FolderLockTypeForNotes
    {
        NotLocked,
        NotesNotSupported,
        LockedByUserPrivilege,
        LockedByFolderManagedState
    }
}
