using System;
using System.Web;
using Meldanix.Controls.Web.UniversalListControl.Columns;

namespace Meldanix.Controls.Web.UniversalListControl
{
    /// <summary>
    /// These are special with folder to make the maipulation of the data table easier.
    /// </summary>
    public class FolderColumnCollection : ColumnCollection
    {
        /// <summary>
        /// Folder name column definition
        /// </summary>
        private readonly Column folderName = new Column("Name", false, ColumnVisibility.VisibleOnClient, true, String.Empty, String.Empty);
        /// <summary>
        /// Folder ID column definition
        /// </summary>
        private readonly Column folderID = new Column("ID", false, ColumnVisibility.HiddenOnClient, false, "Folder ID", String.Empty);
        /// <summary>
        /// Managed Status column definition
        /// </summary>
        private readonly Column managedStatus = new Column("ManagedStatus", false, ColumnVisibility.HiddenOnClient, false, "Managed Status", String.Empty);
        /// <summary>
        /// Icon column definition
        /// </summary>
        private readonly Column folderIconID = new Column("IconID", false, ColumnVisibility.HiddenOnClient, false, "Icon", "0");
        /// <summary>
        /// Undecorated name column definition
        /// </summary>
        private readonly Column undecoratedDocumentName = new Column("UndecoratedName", false, ColumnVisibility.HiddenOnClient, false, "UndecoratedName", String.Empty);

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderColumnCollection" /> class.
        /// </summary>
        public FolderColumnCollection()
        {
            // Name is the only column visible on the client; the other four are hidden and carry
            // the data that OnInitializeRow and OnInitializeTooltip read by these same keys.
            this.Add(this.folderName);
            this.Add(this.folderID);
            this.Add(this.managedStatus);
            // IconID defaults to "0", so a row lacking an icon value still yields a numeric ID in
            // the folder icon URL.
            this.Add(this.folderIconID);
            // UndecoratedName feeds the Name cell tooltip in FolderList, so renaming this key
            // silently falls back to the decorated text.
            this.Add(this.undecoratedDocumentName);
        }
    }
}
