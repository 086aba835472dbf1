/*
 * Extends the stock view item with a folder ID, a folder type and a resizable flag. All three come
 * from the internal constructor and stay settable afterwards, while the base type keeps the name,
 * type, display position and help text passed through to it.
 */
namespace Meldanix.WorkView.Core.Solutions
{
    using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;

    /// <summary>
    /// Used to hold the information about a stock or default folder view item
    /// </summary>
    public class StockViewItemFolder : StockViewItem, IViewItemFolder
    {
        internal StockViewItemFolder(long id, ItemType viType, string itemName, string displayName, Position displayNamePosition, string helptext, long folderId, FolderType folderType, bool resizeable, ICoreAbsStrings strings)
            : base(id, viType, itemName, displayName, displayNamePosition, helptext, strings)
        {
            this.FolderID = folderId;
            this.FolderType = folderType;
            this.Resizable = resizeable;
        }

        #region IViewItemFolder Members

        public long FolderID { get; set; }

        public FolderType FolderType { get; set; }

        public bool Resizable { get; set; }

        #endregion
    }
}
