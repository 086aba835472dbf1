namespace Meldanix.Common.Core
{
    /// <summary>
    /// The level of a document tracking checklist (doctracfoldertypes.doctracfolder): the root
    /// checklist, or a folder-level checklist below it.
    /// </summary>
    public enum DocTrackFolderType
    {
        Root = 1,
        Folder = 2,
    }
}
