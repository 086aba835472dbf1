/*
 * Defines the workspace list's columns: four visible, localized columns for object name, object
 * type, who added it and when it was added, plus a hidden id column, added in that order.
 * ColumnTypeFromString turns a string into a WorkspaceColumnType.
 */
using Meldanix.Applications.Web;
using Meldanix.Controls.Web.UniversalListControl.Columns;

namespace Meldanix.Controls.Web.UniversalListControl
{
    public class WorkspaceColumnCollection : ColumnCollection
    {
        private readonly Column ObjName = new Column(
            "objName",
            false,
            ColumnVisibility.VisibleOnClient,
            ColumnCollection.Localize("STR_RC_OBJECTNAME", EscapeType.None));

        private readonly Column ObjType = new Column(
            "objType",
            false,
            ColumnVisibility.VisibleOnClient,
            ColumnCollection.Localize("STR_RC_OBJECTTYPE", EscapeType.None));

        private readonly Column AddedBy = new Column(
            "addedBy",
            false,
            ColumnVisibility.VisibleOnClient,
            ColumnCollection.Localize("STR_RC_ADDEDBY", EscapeType.None));

        private readonly Column DateAdded = new Column(
            "dateAdded",
            false,
            ColumnVisibility.VisibleOnClient,
            ColumnCollection.Localize("STR_RC_DATEADDED", EscapeType.None));

        /// <summary>
        /// The hidden id column uses the same four-argument constructor as the visible columns,
        /// with a literal "ID" where they pass a localized caption.
        /// </summary>
        private readonly Column ID = new Column(
            "id",
            false,
            ColumnVisibility.HiddenOnClient,
            "ID");

        public WorkspaceColumnCollection()
        {
            Add(ObjName);
            Add(ObjType);
            Add(AddedBy);
            Add(DateAdded);
            Add(ID);
        }

        /// <summary>
        /// Enum.Parse with ignoreCase set to true matches member names regardless of case. It
        /// throws ArgumentException for a name that doesn't match and ArgumentNullException for
        /// null.
        /// </summary>
        public static WorkspaceColumnType ColumnTypeFromString(string str)
        {
            return (WorkspaceColumnType)System.Enum.Parse(
                typeof(WorkspaceColumnType), str, true);
        }
    }
}
