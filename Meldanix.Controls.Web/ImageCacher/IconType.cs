/*
 * Lists the kinds of icons the image cacher can store, numbered contiguously from 0 to 14.
 */
namespace Meldanix.Controls.Web.ImageCacher
{
    /// <summary>
    /// The kinds of icons that can be cached.
    /// </summary>
    public enum IconType
    {
        /// <summary>
        /// Because this is 0, a default IconType is DocumentIcon.
        /// </summary>
        DocumentIcon = 0,
        EForm = 1,
        FileCabinetIcon = 2,
        FolderIcon = 3,
        ManagedFolderIcon = 4,
        NoteIcon = 5,
        AdHocTaskIcon = 6,
        QueueIcon = 7,
        DocumentType = 8,
        LifeCycleIcon = 9,
        DocumentCorrectionActionIcon = 10,
        HostedContentButtonIcon = 11,
        Dashboard = 12,
        DashboardCategory = 13,
        DKTIcon = 14
    }
}
