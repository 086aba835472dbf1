namespace Meldanix.Controls.Web.UniversalListControl.Lists.IDOLSelectList
{
    /// <summary>
    /// Types of columns available for a FullTextSearch select
    /// </summary>
    public enum FullTextSearchColumnType
    {
        /// <summary>
        /// The score column
        /// </summary>
        score=0,

        /// <summary>
        /// The name column.
        /// </summary>
        Name,

        /// <summary>
        /// The FT name column.
        /// </summary>
        ftname,

        /// <summary>
        /// The summary column.
        /// </summary>
        summary,

        /// <summary>
        /// The ID column.
        /// </summary>
        ID,

        /// <summary>
        /// The rev id column.
        /// </summary>
        revid,

        /// <summary>
        /// The bypass FT column.
        /// </summary>
        bypassFT,

        /// <summary>
        /// The page column.
        /// </summary>
        page,

        /// <summary>
        /// The rend id column.
        /// </summary>
        rendid,

        /// <summary>
        /// The docPrivs column.
        /// </summary>
        documentPrivileges,

        /// <summary>
        /// The maxDocVers column.
        /// </summary>
        maxDocumentVersion,

        /// <summary>
        /// The DocTypeEDMOptions column.
        /// </summary>
        DocumentTypeEDMOptions,

        /// <summary>
        /// The hit column.
        /// </summary>
        hit,

        /// <summary>
        /// The RevAndRendList column.
        /// </summary>
        RevAndRendList,

        /// <summary>
        /// The display attribute column
        /// </summary>
        display,

        /// <summary>
        /// The flags attribute column for the document
        /// </summary>
        flags
    }
}
