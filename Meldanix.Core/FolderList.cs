namespace Meldanix.Core {
    /// <summary>
    /// A list of Folders
    /// </summary>
    public class FolderList : Meldanix.Data.Legacy.DataObjectList<Folder> {
        /// <summary>
        /// Creates a new list of folders
        /// </summary>
        public FolderList() {
        }
    }
}
