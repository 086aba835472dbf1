/*
 * Defines the fixed columns of the full-text search grid: four visible result columns followed by
 * hidden columns that carry per-document data to the client. IDOLSelectList looks these columns up
 * by FullTextSearchColumnType names to hide them when active columns are present, so each key must
 * match those names exactly, including case. The constructor's Add order sets the column order,
 * with the display and flags columns placed at the end.
 */
using System.Web.UI.WebControls;
using Meldanix.Controls.Web.UniversalListControl.Columns;

namespace Meldanix.Controls.Web.UniversalListControl.Lists.IDOLSelectList
{
    /// <summary>
    /// Column configuration for the IDOL Select List.  Currently, it is configured to mimic the default ViewSearch
    /// search results.
    /// </summary>
    public class IDOLSelectListColumnCollection : ColumnCollection
    {
        /// <summary>
        /// Only score and ftname get pixel widths here, 60 and 140. The other columns have no width
        /// set in this collection.
        /// </summary>
        private readonly Column score = new Column
        {
            Key = "score",
            Editable = false,
            Visibility = ColumnVisibility.VisibleOnClient,
            Caption = Localize("STR_RC_SCORE"),
            Width = Unit.Pixel(60)
        };

        /// <summary>
        /// The field name differs from the key. Lookups use the key "Name", for example when
        /// IDOLSelectList hides this column.
        /// </summary>
        private readonly Column documentName = new Column
        {
            Key = "Name",
            Editable = false,
            Visibility = ColumnVisibility.VisibleOnClient,
            Caption = Localize("STR_RC_FT_NAME")
        };

        private readonly Column fileTypeName = new Column
        {
            Key = "ftname",
            Editable = false,
            Visibility = ColumnVisibility.VisibleOnClient,
            Caption = Localize("STR_RC_FILETYPE"),
            Width = Unit.Pixel(140),
        };

        private readonly Column summary = new Column
        {
            Key = "summary",
            Editable = false,
            Visibility = ColumnVisibility.VisibleOnClient,
            Caption = Localize("STR_RC_FT_SUMMARY")
        };

        /// <summary>
        /// Hidden columns use their key text as caption. When an active column with the same name
        /// is shown, IDOLSelectList replaces the caption with that column's label.
        /// </summary>
        private readonly Column id = new Column
        {
            Key = "ID",
            Editable = false,
            Visibility = ColumnVisibility.HiddenOnClient,
            Caption = "id"
        };

        private readonly Column revid = new Column
        {
            Key = "revid",
            Editable = false,
            Visibility = ColumnVisibility.HiddenOnClient,
            Caption = "revid"
        };

        private readonly Column bypassFT = new Column
        {
            Key = "bypassFT",
            Editable = false,
            Visibility = ColumnVisibility.HiddenOnClient,
            Caption = "bypassFT"
        };

        private readonly Column page = new Column
        {
            Key = "page",
            Editable = false,
            Visibility = ColumnVisibility.HiddenOnClient,
            Caption = "page"
        };

        private readonly Column renditionId = new Column
        {
            Key = "rendid",
            Editable = false,
            Visibility = ColumnVisibility.HiddenOnClient,
            Caption = "rendid"
        };

        private readonly Column documentPrivileges = new Column
        {
            Key = "documentPrivileges",
            Editable = false,
            Visibility = ColumnVisibility.HiddenOnClient,
            Caption = "documentPrivileges"
        };

        private readonly Column maxDocumentVersion = new Column
        {
            Key = "maxDocumentVersion",
            Editable = false,
            Visibility = ColumnVisibility.HiddenOnClient,
            Caption = "maxDocumentVersion"
        };

        /// <summary>
        /// Unlike the key, the caption starts with a lowercase letter.
        /// </summary>
        private readonly Column documentTypeEDMOptions = new Column
        {
            Key = "DocumentTypeEDMOptions",
            Editable = false,
            Visibility = ColumnVisibility.HiddenOnClient,
            Caption = "documentTypeEDMOptions"
        };

        private readonly Column hit = new Column
        {
            Key = "hit",
            Editable = false,
            Visibility = ColumnVisibility.HiddenOnClient,
            Caption = "hit"
        };

        private readonly Column revAndRendList = new Column
        {
            Key = "RevAndRendList",
            Editable = false,
            Visibility = ColumnVisibility.HiddenOnClient,
            Caption = "RevAndRendList"
        };

        private readonly Column displayType = new Column
        {
            Key = "display",
            Editable = false,
            Visibility = ColumnVisibility.HiddenOnClient,
            // it will display this value since the keyword is named display as well so override displayed here
            Caption = "DisplayType"
        };

        private readonly Column flags = new Column
        {
            Key = "flags",
            Editable = false,
            Visibility = ColumnVisibility.HiddenOnClient,
            Caption = "flags"
        };

        public IDOLSelectListColumnCollection()
        {
            // The four visible columns come first, in the order they appear in the grid.
            Add(score);
            Add(documentName);
            Add(fileTypeName);
            Add(summary);
            // The hidden data columns follow in this fixed sequence, ahead of display and flags.
            Add(documentPrivileges);
            Add(maxDocumentVersion);
            Add(documentTypeEDMOptions);
            Add(id);
            Add(revid);
            Add(renditionId);
            Add(bypassFT);
            Add(hit);
            Add(page);
            Add(revAndRendList);
            Add(displayType); // needs to be second to last so doclauncher can function properly
            Add(flags); // this must always be the last one (thats where the data is added so the position is fixed)
        }
    }
}
