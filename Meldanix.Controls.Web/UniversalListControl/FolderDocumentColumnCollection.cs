/*
 * Defines four columns for a folder's document list: a visible, localized document name and three
 * hidden columns for the ID, the icon ID and the undecorated name. Each column uses a constructor
 * that takes a fourth boolean and a trailing string. The icon column passes "0" as that string,
 * while the others pass an empty string.
 */
using Meldanix.Applications.Web;
using Meldanix.Controls.Web.UniversalListControl.Columns;

namespace Meldanix.Controls.Web.UniversalListControl
{
    public class FolderDocumentColumnCollection : ColumnCollection
    {
        /// <summary>
        /// This is the only column that passes true as the fourth argument.
        /// </summary>
        private readonly Column documentName = new Column(
            "Name",
            false,
            ColumnVisibility.VisibleOnClient,
            true,
            ColumnCollection.Localize("STR_RC_DOCUMENTS", EscapeType.None),
            string.Empty);

        private readonly Column documentID = new Column(
            "ID",
            false,
            ColumnVisibility.HiddenOnClient,
            false,
            "Document ID",
            string.Empty);

        private readonly Column documentIconID = new Column(
            "IconID",
            false,
            ColumnVisibility.HiddenOnClient,
            false,
            "Icon",
            "0");

        private readonly Column undecoratedDocumentName = new Column(
            "UndecoratedName",
            false,
            ColumnVisibility.HiddenOnClient,
            false,
            "UndecoratedName",
            string.Empty);

        public FolderDocumentColumnCollection()
        {
            // The visible name column is added first, ahead of the three hidden columns.
            Add(documentName);
            Add(documentID);
            Add(documentIconID);
            Add(undecoratedDocumentName);
        }
    }
}
