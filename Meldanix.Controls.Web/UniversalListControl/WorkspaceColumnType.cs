namespace Meldanix.Controls.Web.UniversalListControl
{
    /// <summary>
    /// The types of columns available for workspaces.
    /// </summary>
    public enum WorkspaceColumnType
    {
        /// <summary>
        /// The ObjName column.
        /// </summary>
        ObjName=0,

        /// <summary>
        /// The ObjType column.
        /// </summary>
        ObjType,

        /// <summary>
        /// The AddedBy column.
        /// </summary>
        AddedBy,

        /// <summary>
        /// The DateAdded column.
        /// </summary>
        DateAdded,

        /// <summary>
        /// The ID column.
        /// </summary>
        ID
    }
}
